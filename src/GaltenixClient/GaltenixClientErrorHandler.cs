/*
 * Routes unhandled exceptions from the WPF dispatcher, the app domain and unobserved tasks, as
 * well as direct calls, through one path. TryHandleException first looks for a user-friendly
 * exception in the exception chain and shows its message. Exceptions with no such match go to
 * ExceptionReporter with AllowContinuation false. Plain error messages are reported with
 * AllowContinuation true.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Desktop.Common;
using Frontend.Infrastructure.BugReporting;
using Frontend.WPF.Services;
using Infrastructure;
using Infrastructure.Exceptions;
using Infrastructure.Extensions;
using Infrastructure.Tasks;

namespace Galtenix.Client
{
    public class GaltenixClientErrorHandler : IErrorHandler
    {
        private readonly IMessageBoxService messageBoxService;

        public GaltenixClientErrorHandler(IMessageBoxService messageBoxService)
        {
            this.messageBoxService = messageBoxService;
        }

        public void HandleDispatcherException(
            object sender,
            DispatcherUnhandledExceptionEventArgs eventArgs)
        {
            if (!TryHandleException(eventArgs.Exception))
            {
                // Ignore starts the report without awaiting it, so this handler returns before the
                // report completes.
                ReportUnexpectedExceptionAsync(eventArgs.Exception, false).Ignore();
            }

            // Marking the exception handled stops WPF from ending the application after this
            // handler returns.
            eventArgs.Handled = true;
        }

        public void HandleCurrentDomainException(
            object sender,
            UnhandledExceptionEventArgs eventArgs)
        {
            var exception = eventArgs.ExceptionObject as Exception;

            if (!TryHandleException(exception))
            {
                ReportUnexpectedExceptionAsync(exception, false).Ignore();
            }
        }

        public void HandleUnobservedTaskSchedulerException(
            object sender,
            UnobservedTaskExceptionEventArgs eventArgs)
        {
            // Each inner exception is tried on its own, so several message boxes may appear. If
            // even one inner exception is not handled, the whole aggregate is reported, not only
            // the unhandled ones.
            eventArgs.Exception.Flatten().InnerExceptions.Split(TryHandleException, out _, out var unhandledExceptions);

            GaltenixInfo.DebugBuild();

            if (unhandledExceptions.Any())
            {
                ReportUnexpectedExceptionAsync(eventArgs.Exception, false).Ignore();
            }

            // Marks the exception as observed so the task scheduler does not escalate it.
            eventArgs.SetObserved();
        }

        public void HandleException(Exception exception)
        {
            if (!TryHandleException(exception))
            {
                ReportUnexpectedExceptionAsync(exception, false).Ignore();
            }
        }

        public async Task HandleExceptionAsync(Exception exception, CancellationToken cancellationToken = default)
        {
            if (!TryHandleException(exception))
            {
                // Unlike HandleException, this awaits the report, so the caller resumes only once
                // reporting has finished or been cancelled.
                await ReportUnexpectedExceptionAsync(exception, false, cancellationToken);
            }
        }

        public void HandleError(string message)
        {
            // A bare message is the only path that reports with continuation allowed.
            ReportUnexpectedExceptionAsync(message, true).Ignore();
        }

        private static async Task ReportUnexpectedExceptionAsync(
            Exception exception,
            bool allowContinuation,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var exceptionInformation = new ExceptionInformation
            {
                Exception = exception,
                AllowContinuation = allowContinuation
            };

            await ExceptionReporter.ReportAsync(exceptionInformation, cancellationToken);
        }

        private static async Task ReportUnexpectedExceptionAsync(
            string error,
            bool allowContinuation,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var exceptionInformation = new ExceptionInformation
            {
                CustomError = error,
                AllowContinuation = allowContinuation
            };

            await ExceptionReporter.ReportAsync(exceptionInformation, cancellationToken);
        }

        private bool TryHandleException(Exception exception)
        {
            // The chain is walked in the reverse of the order GetAllExceptionsRecursive yields,
            // and the first user-friendly match wins. It returns false when no exception in the
            // chain matches.
            foreach (var exc in exception.GetAllExceptionsRecursive().Reverse())
            {
                switch (exc)
                {
                    case IUserFriendlyException ufException:
                        messageBoxService.Error(ufException.UserMessage);
                        return true;

                    // Shows the message and then ends the process at once, skipping finally
                    // blocks, so the return below is never reached.
                    case IUserFriendlyExitException userFriendlyExitException:
                        messageBoxService.Error(userFriendlyExitException.UserMessage);

                        // Debug builds pass the full exception to FailFast so it is included in
                        // the failure report.
                        if (GaltenixInfo.DebugBuild())
                        {
                            Environment.FailFast(userFriendlyExitException.UserMessage, exception);
                        }
                        else
                        {
                            Environment.FailFast(userFriendlyExitException.UserMessage);
                        }
                        return true;
                }
            }
            return false;
        }
    }
}
