using System;
using System.Data.Common;
using Frontend.Infrastructure.Notification;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data;

/// <summary>
/// Shows recoverable database errors to the user and reports the rest.
/// </summary>
public sealed class UIExecuterErrorHandler : ISqlExecuterErrorHandler
{
    private readonly Func<ISqlExceptionHandler> getExceptionHandler;
    private readonly IMessenger messenger;

    /// <summary>
    /// The exception handler is resolved lazily on each error, not at construction.
    /// </summary>
    public UIExecuterErrorHandler(Func<ISqlExceptionHandler> getExceptionHandler)
    {
        this.getExceptionHandler = getExceptionHandler;
        this.messenger = Messenger.GlobalMessenger;
    }

    public SqlQueryErrorHandling Mode => SqlQueryErrorHandling.UI;

    /// <summary>
    /// True means the error was dealt with; false means the caller must still treat it as a
    /// failure.
    /// </summary>
    public bool HandleError(DbException exception, ISqlReadExecuter executer, ISqlTransaction activeTransaction)
    {
        var sqlError = getExceptionHandler.Invoke().HandleException(exception, executer, activeTransaction);
        switch (sqlError.ErrorType)
        {
            case SqlErrorType.ReconnectDatabase:
            case SqlErrorType.StartDatabase:
            case SqlErrorType.InformUser:
                PresentError(sqlError.ErrorMessage, exception);
                return true;

            // Permission errors count as handled but raise no event at all.
            case SqlErrorType.UserPermissions:
                return true;
                
            default:
                ReportError(sqlError, exception);
                return false;
        }
    }

    private void PresentError(SqlErrorMessage message, DbException exception)
    {
        var inform = new SqlExecuterPresentErrorEvent
        {
            ErrorMessage = message,
            Exception = exception
        };

        // Subscribers run before HandleError returns.
        messenger.PublishSynchronously(inform);
    }

    private void ReportError(SqlError sqlError, DbException exception)
    {
        var inform = new SqlExecuterReportErrorEvent
        {
            Error = sqlError,
            Exception = exception
        };

        messenger.PublishSynchronously(inform);
    }
}
