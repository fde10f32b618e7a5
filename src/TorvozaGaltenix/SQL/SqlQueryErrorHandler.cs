/*
 * Decides what happens when a PostgreSQL query fails: rethrow it, show it to the user on the UI
 * thread, or send it to the exception reporter. HandleError rethrows at once in Throw mode and
 * turns an invalid-password failure into SqlAuthenticationException. Otherwise it classifies the
 * exception with SqlExceptionHandler and branches on the error type. The two concrete handlers
 * only fix the mode. ThrowingSqlExecuter wires a throwing handler into direct-connection execution
 * and keeps proxy routing.
 */
using Frontend.Infrastructure;
using Frontend.Infrastructure.BugReporting;
using Frontend.Infrastructure.Data;
using Frontend.Infrastructure.Data.SqlProxy;
using Frontend.Infrastructure.DI;
using Infrastructure.Data;
using Infrastructure.Tasks;
using Torvoza.Galtenix.Library;
using Npgsql;
using System;
using System.Data.Common;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using TaskDialogInterop;
using Desktop.Common.Connection.Infrastructure;

namespace Torvoza.Galtenix.SQL
{
    public abstract class SqlQueryErrorHandler : ISqlQueryErrorHandler
    {
        protected SqlQueryErrorHandler(SqlQueryErrorHandling errorHandling)
        {
            ErrorHandling = errorHandling;
        }

        public SqlQueryErrorHandling ErrorHandling { get; private set; }

        public void HandleError(NpgsqlException exception)
        {
            // In Throw mode nothing below runs, so even authentication failures keep their
            // original NpgsqlException type.
            if (ErrorHandling == SqlQueryErrorHandling.Throw) throw exception;

            // This is checked before classification, so in UI mode a wrong password still surfaces
            // as an exception rather than a dialog or a report.
            if (exception is PostgresException pg && pg.SqlState == PostgresErrorCodes.InvalidPassword) throw new SqlAuthenticationException("The user could not be authenticated.", pg);

            var errorHandler = new SqlExceptionHandler();

            var result = errorHandler.HandleException(exception, QueryLegacy.GetExecuterUI(), null);

            switch (result.ErrorType)
            {
                // Only these three types are shown to the user, and PresentError shows nothing
                // unless the mode is UI.
                case SqlErrorType.AccessDenied:
                case SqlErrorType.DatatypeMismatch:
                case SqlErrorType.IncompleteRecordInput:
                    PresentError(result.ErrorMessage);
                    break;
                // This type is dropped silently: no dialog and no report.
                case SqlErrorType.CRDB_BACKGROUND_JOB:
                    break;
                // Every other type, including any not listed here, is reported with the main
                // description as summary.
                default:
                    ReportError(result.ErrorMessage.MainDescription, exception);
                    break;
            }
        }

        private static void ReportError(string summary, Exception exception)
        {
            // CustomError records the stack at the point of reporting, which includes the query's
            // caller and not only the exception's own trace.
            var error = new ExceptionInformation
            {
                Summary = summary,
                Exception = exception,
                CustomError = new StackTrace().ToString()
            };

            // The returned task is passed to Ignore and not awaited, so HandleError does not wait
            // for the report.
            Container.Instance.Get<IExceptionReporter>().ReportAsync(error).Ignore();
        }

        private void PresentError(SqlErrorMessage message)
        {
            if (ErrorHandling != SqlQueryErrorHandling.UI) return;

            string caption = Languages.Language.GetLang("LANG_ERROR");

            // This check comes after the mode test, so Throw-mode handlers never need a running
            // client.
            if (GaltenixClient.Current == null)
                throw new InvalidOperationException("Unable to present error. GaltenixClient.Current is null. If running in test - assert you are using SqlExecuter with ErrorHandling.Throw set! ");

            Dispatcher uiDispatcher = GaltenixClient.Current.Dispatcher;
            // With neither small text nor details, a plain message box is shown; otherwise a task
            // dialog shows only the parts that are not empty.
            if (string.IsNullOrEmpty(message.SmallText) && string.IsNullOrEmpty(message.DetailedDescription))
            {
                // If the client has no dispatcher, ?. skips the call and nothing is shown.
                uiDispatcher?.Invoke(() => MessageBox.Show(message.MainDescription, caption, MessageBoxButton.OK, MessageBoxImage.Error));
            }
            else
            {
                uiDispatcher?.Invoke(() =>
                {
                    var options = new TaskDialogOptions
                    {
                        Title = caption,
                        MainIcon = VistaTaskDialogIcon.Error
                    };

                    if (!string.IsNullOrEmpty(message.MainDescription)) options.MainInstruction = message.MainDescription;

                    if (!string.IsNullOrEmpty(message.SmallText)) options.Content = message.SmallText;

                    // Details go into the expandable section, prefixed with the localized label.
                    if (!string.IsNullOrEmpty(message.DetailedDescription)) options.ExpandedInfo = Languages.Language.GetLang("LANG_DETAILS") + ": " + message.DetailedDescription;

                    TaskDialog.Show(options);
                });
            }
        }
    }
    public class ThrowingSqlExecuter : SqlExecuter, IThrowingSqlExecuter
    {
        /// <summary>
        /// Each direct-connection call gets a new SqlConnectionExecuter with the throwing handler;
        /// proxy calls use the given proxy factory unchanged.
        /// </summary>
        public ThrowingSqlExecuter(Func<ISqlConnection> connectionFactory, ThrowingSqlQueryErrorHandler errorHandler, Func<SqlProxyWriteExecuter> sqlProxyExecuterFactory)
            : base(() => new SqlConnectionExecuter(connectionFactory, errorHandler), sqlProxyExecuterFactory)
        {
        }
    }
    public class ThrowingSqlQueryErrorHandler : SqlQueryErrorHandler
    {
        public ThrowingSqlQueryErrorHandler() : base(SqlQueryErrorHandling.Throw)
        {
        }
    }
    public class UISqlQueryErrorHandler : SqlQueryErrorHandler
    {
        public UISqlQueryErrorHandler() : base(SqlQueryErrorHandling.UI)
        {
        }
    }
}
