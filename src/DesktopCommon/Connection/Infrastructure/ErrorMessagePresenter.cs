/*
 * Shows an SQL error to the user as either a plain message box or a fuller error dialog, depending
 * on how much detail the error carries.
 */
using Frontend.WPF.Services;
using Infrastructure.Data;
using Languages;
using System.Windows;

namespace Desktop.Common.Connection.Infrastructure
{
    public class ErrorMessagePresenter
    {
        private readonly IMessageBoxService messageBoxService;
        private readonly IErrorDialogService errorDialogService;

        public ErrorMessagePresenter(IMessageBoxService messageBoxService, IErrorDialogService errorDialogService)
        {
            this.messageBoxService = messageBoxService;
            this.errorDialogService = errorDialogService;
        }

        public void ShowErrorMessage(string caption, SqlErrorMessage message)
        {
            // A null or empty caption falls back to the localized generic error title.
            if (string.IsNullOrEmpty(caption))
            {
                caption = Language.GetLang("LANG_ERROR");
            }

            // With neither short text nor detail there is nothing more to show, so only
            // MainDescription goes into an OK message box with the Hand (error) icon.
            if (string.IsNullOrEmpty(message.SmallText) && string.IsNullOrEmpty(message.DetailedDescription))
            {
                MessageBoxServiceExtensions.Show(messageBoxService, message.MainDescription, caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            errorDialogService.ShowSqlErrorMessageDialog(caption, message);
        }
    }
}
