namespace Desktop.Common.Connection.Infrastructure {
    using Frontend.Infrastructure.Data;
    using Frontend.WPF.Services;

    /// <summary>
    /// UI mode: connection errors are shown to the user and then swallowed.
    /// </summary>
    public class UISqlQueryErrorHandler : SqlQueryErrorHandler {
        public UISqlQueryErrorHandler(IErrorDialogService errorDialogService) : base(SqlQueryErrorHandling.UI, errorDialogService) {
        }
    }
}
