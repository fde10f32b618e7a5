using System.Windows;

namespace Frontend.WPF.Dialogs
{
    public static class DialogServiceExtensions
    {
        /// <summary>
        /// Shows the window as a modal dialog of the main window.
        /// </summary>
        public static bool? ShowModal(this IDialogService dialogService, Window dialog) => dialogService.ShowDialog(dialog);
    }
}
