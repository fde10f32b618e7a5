using System.Windows;
using Frontend.Infrastructure;
using Frontend.WPF.Dialogs;
using Frontend.WPF.ViewModel;
using Languages;

namespace Frontend.WPF.Services;

/// <summary>
/// IMessageBoxService over WPF message boxes, owned by the client's main window when there is one.
/// </summary>
public class MessageBoxService : IMessageBoxService
{
    public MessageBoxResult Show(string message, string caption, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult)
    {
        var owner = GaltenixClient.Current?.MainWindow;
        return owner != null
            ? MessageBox.Show(owner, message, caption, buttons, image, defaultResult)
            : MessageBox.Show(message, caption, buttons, image, defaultResult);
    }

    public bool Confirm(string message, string caption) =>
        Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;

    public bool ConfirmWarning(Window owner, string message, string caption) =>
        MessageBox.Show(owner, message, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.Yes;

    public bool Confirm(Window owner, string message, string caption) =>
        MessageBox.Show(owner, message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;

    public void Inform(string message, string caption) =>
        Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);

    public void Warn(string message, string caption) =>
        Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);

    public bool ShowDialog(Window win, ViewModelBase viewModel, bool setOwner) =>
#pragma warning disable CS0618
        DialogHelper.ShowDialog(win, viewModel, setOwner);
#pragma warning restore CS0618

    public bool? ShowDialog(Window win) =>
#pragma warning disable CS0618
        DialogHelper.ShowDialog(win);
#pragma warning restore CS0618

    public void Stop(string message, string caption) =>
        Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Stop, MessageBoxResult.OK);

    public void Error(string message) =>
        Show(message, Language.GetLang("LANG_ERROR"), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);

    public MessageBoxResult YesNoCancel(string message, string caption) =>
        Show(message, caption, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);

    public MessageBoxResult YesNo(string message, string caption) =>
        Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

    public MessageBoxResult OkCancel(string message, string caption) =>
        Show(message, caption, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);

    public MessageBoxResult YesNoWarning(string message) =>
        Show(message, Language.GetLang("LANG_WARNING"), MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No);

    public void PresentError(string message, string detail = null) =>
        PresentError(Language.GetLang("LANG_ERROR"), message, detail);

    public void PresentError(string caption, string message, string detail) =>
        Show(string.IsNullOrEmpty(detail) ? message : message + "\n\n" + detail, caption, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);

    public void ErrorWithDetail(string detail, string summary, string header, string caption) =>
        Show(header + "\n\n" + summary + (string.IsNullOrEmpty(detail) ? "" : "\n\n" + detail), caption, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
}
