namespace Desktop.Common.Connection.Infrastructure {
    using Frontend.Infrastructure.Data;
    using Frontend.Infrastructure.Threads;
    using Frontend.WPF.Services;
    using global::Infrastructure.Data;
    using global::Infrastructure.Extensions;
    using Npgsql;
    using Torvoza.Galtenix.Library;
    using System.Data.Common;
    using System.Windows;

    /// <summary>
    /// Decides whether a database error is swallowed (true) or propagated (false), and in UI
    /// mode shows connection errors to the user.
    /// </summary>
    public abstract class SqlQueryErrorHandler : ISqlQueryErrorHandler {
        private readonly IErrorDialogService errorDialogService;

        protected SqlQueryErrorHandler(SqlQueryErrorHandling errorHandling, IErrorDialogService errorDialogService) {
            ErrorHandling = errorHandling;
            this.errorDialogService = errorDialogService;
        }

        public SqlQueryErrorHandling ErrorHandling { get; }

        public bool HandleError(DbException exception) {
            // In Throw mode every error propagates, so no dialog is ever shown.
            if (ErrorHandling == SqlQueryErrorHandling.Throw) {
                return false;
            }

            // A wrong password is always raised as an authentication exception, even in
            // non-rethrow modes.
            if (exception is PostgresException postgresException && postgresException.SqlState == PostgresErrorCodes.InvalidPassword) {
                throw new SqlAuthenticationException("The user could not be authenticated.", postgresException);
            }

            var error = new Frontend.Infrastructure.Data.SqlExceptionHandler().HandleException(exception, QueryLegacy.GetExecuterUI(), null);
            switch (error.ErrorType) {
                // The database cannot be reached or the connection was lost.
                case SqlErrorType.ConnectionError:
                case SqlErrorType.Transient:
                case SqlErrorType.DatabaseUnreachable:
                case SqlErrorType.ReconnectDatabase:
                case SqlErrorType.StartDatabase:
                case SqlErrorType.InformUser:
                    PresentError(error.ErrorMessage);
                    return true;

                default:
                    return false;
            }
        }

        private void PresentError(SqlErrorMessage message) {
            // Only UI mode shows dialogs; other non-rethrow modes swallow the error silently.
            if (ErrorHandling != SqlQueryErrorHandling.UI) {
                return;
            }

            var caption = Languages.Language.GetLang("LANG_ERROR");

            // A plain message box is used when there is only a main description; the richer dialog
            // is used when there is extra text.
            if (string.IsNullOrEmpty(message.SmallText) && string.IsNullOrEmpty(message.DetailedDescription)) {
                UiThread.Instance().Invoke(() => MessageBox.Show(message.MainDescription, caption, MessageBoxButton.OK, MessageBoxImage.Error));
            } else {
                UiThread.Instance().Invoke(() => errorDialogService.ShowSqlErrorMessageDialog(caption, message));
            }
        }
    }
}
