using Infrastructure.Data;
using Frontend.Infrastructure;
using Languages;
using TaskDialogInterop;

namespace Frontend.WPF.Services;

/// <summary>
/// IErrorDialogService over a task dialog: the details go into its expandable section.
/// </summary>
public class ErrorDialogService : IErrorDialogService
{
    public void ShowSqlErrorMessageDialog(string caption, SqlErrorMessage message)
    {
        var options = new TaskDialogOptions
        {
            Owner = GaltenixClient.Current?.MainWindow,
            Title = caption,
            MainIcon = VistaTaskDialogIcon.Error,
            CommonButtons = TaskDialogCommonButtons.Ok
        };

        if (!string.IsNullOrEmpty(message.MainDescription))
            options.MainInstruction = message.MainDescription;

        if (!string.IsNullOrEmpty(message.SmallText))
            options.Content = message.SmallText;

        if (!string.IsNullOrEmpty(message.DetailedDescription))
            options.ExpandedInfo = Language.GetLang("LANG_DETAILS") + ": " + message.DetailedDescription;

        TaskDialog.Show(options);
    }
}
