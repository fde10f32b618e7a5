namespace Desktop.Common.Connection.Infrastructure {
    using Frontend.Infrastructure.Data;
    using Frontend.WPF.Services;

    /// <summary>
    /// Throw mode: HandleError always returns false, so errors reach the caller and no dialog is
    /// ever shown.
    /// </summary>
    public class ThrowingSqlQueryErrorHandler : SqlQueryErrorHandler {
        public ThrowingSqlQueryErrorHandler(IErrorDialogService errorDialogService) : base(SqlQueryErrorHandling.Throw, errorDialogService) {
        }
    }
}
