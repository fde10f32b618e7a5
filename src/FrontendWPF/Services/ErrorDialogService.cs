using Infrastructure.Data;
using Torvoza.Galtenix.Library;

namespace Frontend.WPF.Services;

/// <summary>
/// IErrorDialogService over the legacy layer's error presenter (037 ErrorMessagePresenter), which
/// shows the message in a task dialog with the details in its expandable section.
/// </summary>
public class ErrorDialogService : IErrorDialogService
{
    public void ShowSqlErrorMessageDialog(string caption, SqlErrorMessage message)
        => new ErrorMessagePresenter().ShowErrorMessage(caption, message);
}
