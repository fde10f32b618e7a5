/*
 * Reports an exception or a custom error to the user and to an issue tracker. ReportAsync first
 * drops exceptions whose stack trace passes through this class, and does nothing when there is no
 * client or it is shutting down. Debug builds get a Yes/No/Cancel box instead. Otherwise a
 * one-slot semaphore lets one report run at a time: the user is asked for consent and a comment, a
 * bug is built and sent, and a success or failure box follows. All UI is marshalled to the client
 * dispatcher with a blocking Invoke, and exiting goes through Environment.FailFast.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Desktop.Common.Dialogs;
using Frontend.Infrastructure;
using Frontend.Infrastructure.BugReporting;
using Frontend.Infrastructure.DI;
using Frontend.WPF.Services;
using Languages;
using Infrastructure;
using Infrastructure.Exceptions;
using Infrastructure.Extensions;
using Ninject;

namespace Desktop.Common
{
    public static class ExceptionReporter
    {
        /// <summary>
        /// Initial and maximum count are both 1, so at most one report is in progress; releasing
        /// without acquiring would throw SemaphoreFullException.
        /// </summary>
        private static readonly SemaphoreSlim Semaphore = new SemaphoreSlim(1, 1);

        public static async Task ReportAsync(IExceptionInformation exceptionInformation, CancellationToken cancellationToken = default)
        {
            exceptionInformation.ThrowIfNull(nameof(exceptionInformation));
            // Stops a failure raised inside the reporter from being reported again through this
            // same path.
            if (IsExceptionFromReporter(exceptionInformation))
            {
                GaltenixLogger.LogCritical(
                    typeof(ExceptionReporter),
                    $"Exception thrown from inside the exception reporter:\n{GetErrorFrom(exceptionInformation)}"
                );
                return;
            }

            // Without a live client dispatcher, none of the dialogs below could be shown.
            if ((GaltenixClient.Current == null || GaltenixClient.Current.Dispatcher.HasShutdownStarted))
            {
                return;
            }

            if (GaltenixInfo.DebugBuild())
            {
                HandleDebugContinuation(exceptionInformation);
                return;
            }

            // A busy reporter drops the new exception instead of queuing it. If another caller
            // takes the slot between this check and WaitAsync, that caller waits up to 10 seconds
            // instead.
            if (Semaphore.CurrentCount == 0)
            {
                GaltenixLogger.LogWarning(
                    typeof(ExceptionReporter),
                    $"Exception could not be reported because the reporter is busy reporting another exception:\n{GetErrorFrom(exceptionInformation)}"
                );
                return;
            }

            // Tracks acquisition so the finally block releases only a slot this call actually
            // holds.
            var exceptionReportingSemaphoreWasAcquired = false;
            try
            {
                // Returns false on timeout; cancellation throws OperationCanceledException, which
                // the catch below turns into a failure dialog.
                exceptionReportingSemaphoreWasAcquired =
                    await Semaphore.WaitAsync(TimeSpan.FromSeconds(10), cancellationToken);

                if (!exceptionReportingSemaphoreWasAcquired)
                {
                    // do not wait for the reporting to be finished
                    return;
                }

                cancellationToken.ThrowIfCancellationRequested();

                LogExceptionInformation(exceptionInformation);

                // Can show a font-problem explanation before the consent dialog appears.
                ValidateExceptions(exceptionInformation);

                var isConfirmed = RequestUserPermissionToReportException(exceptionInformation, out var comment);
                if (!isConfirmed)
                {
                    return;
                }

                exceptionInformation.Comment = comment;

                var issueKey = await ReportWithBugReporterAsync(exceptionInformation, cancellationToken);
                // A null or empty key from the reporter counts as a failed report.
                if (issueKey.IsNullOrEmpty())
                {
                    ShowReportFailedDialog(exceptionInformation);
                    return;
                }

                ShowReportSucceededDialog(exceptionInformation, issueKey);
            }
            catch (Exception e)
            {
                // Any failure, including cancellation or a bug reporter error, is shown with that
                // failure's report appended.
                ShowReportFailedDialog(exceptionInformation, e);
            }
            finally
            {
                if (exceptionReportingSemaphoreWasAcquired)
                {
                    Semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Uses the exception text when there is an exception, otherwise the custom error.
        /// </summary>
        private static string GetErrorFrom(IExceptionInformation exceptionInformation)
            => exceptionInformation.Exception?.ToString() ?? exceptionInformation.CustomError;

        private static async Task<string> ReportWithBugReporterAsync(IExceptionInformation exceptionInformation,
            CancellationToken cancellationToken)
        {
            var bugFactory = Container.Instance.Get<IBugFactory>();
            var bugReporter = Container.Instance.Get<IBugReporter>();
            var jiraBug = bugFactory.Create(exceptionInformation);
            return await bugReporter.ReportAsync(jiraBug, cancellationToken);
        }

        private static bool RequestUserPermissionToReportException(IExceptionInformation exceptionInformation,
            out string comment)
        {
            var allowContinuation = ShouldAllowContinuation(exceptionInformation);
            var dialog = new BugReportRequestDialog(allowContinuation);
            // Invoke blocks the calling thread until the dialog closes; a closed dialog yields
            // null, which counts as declined.
            var isConfirmed = GaltenixClient.Current.Dispatcher.Invoke(dialog.ShowDialog);
            comment = dialog.GetComment() ?? string.Empty;
            return isConfirmed ?? false;
        }

        private static void ValidateExceptions(IExceptionInformation exceptionInformation)
        {
            // A custom error (e.g. a binding error) comes without an exception object.
            GaltenixClient.Current.Dispatcher.Invoke(() =>
            {
                var systemFontManagerExceptionHandler =
                    new SystemFontManagerExceptionHandler(new MessageBoxService());
                systemFontManagerExceptionHandler.CheckExceptions(exceptionInformation.Exception,
                    exceptionInformation.Exception?.InnerException);
            });
        }

        private static void LogExceptionInformation(IExceptionInformation exceptionInformation)
        {
        }

        /// <summary>
        /// Returns true if the information allows it or the client is a plugin; otherwise false
        /// only for the Debug and DebugCloud build configs. For example, a Release build returns
        /// true.
        /// </summary>
        private static bool ShouldAllowContinuation(IExceptionInformation exceptionInformation)
        {
            if (exceptionInformation.AllowContinuation)
            {
                return true;
            }

            if (GaltenixClient.Current.IsPlugin)
            {
                return true;
            }

            return GaltenixInfo.BuildConfig() switch
            {
                BuildConfigNames.Debug => false,
                BuildConfigNames.DebugCloud => false,
                _ => true
            };
        }

        private static void HandleDebugContinuation(IExceptionInformation exceptionInformation)
        {
            if (!ShouldAllowContinuation(exceptionInformation))
            {
                // Without continuation in a debug build, the error is rethrown as a new exception
                // that wraps the original, if there is one.
                throw new GaltenixException(exceptionInformation.Exception?.Message ?? exceptionInformation.CustomError,
                    exceptionInformation.Exception);
            }

            var descriptionBuilder = new StringBuilder();
            descriptionBuilder.AppendLine("This would have been auto-reported and client exited!");
            descriptionBuilder.AppendLine(Environment.NewLine + GetErrorFrom(exceptionInformation));
            descriptionBuilder.AppendLine(Environment.NewLine +
                                          "Press YES to continue, NO to exit, or CANCEL to break into debugger.");

            var result = GaltenixClient.Current.Dispatcher.Invoke(() =>
                MessageBox.Show(
                    descriptionBuilder.ToString(),
                    "Application Error",
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Hand));

            // Closing the box without choosing a button returns Cancel and so also breaks into the
            // debugger.
            switch (result)
            {
                case MessageBoxResult.Yes:
                    return;
                case MessageBoxResult.Cancel:
                    System.Diagnostics.Debugger.Break();
                    return;
                case MessageBoxResult.No:
                    ExitApplication(string.Empty);
                    return;
            }
        }

        private static void ShowReportFailedDialog(IExceptionInformation exceptionInformation, Exception exception = null)
        {
            var descriptionBuilder = new StringBuilder();
            // The description covers the original error; the optional exception is the reporter's
            // own failure, appended as a full report.
            var description = new ExceptionDescriptionFactory().CreateDescription(exceptionInformation);
            descriptionBuilder.AppendLine(description);

            if (exception != null)
            {
                descriptionBuilder.Append(Environment.NewLine);
                descriptionBuilder.Append(ExceptionReportUtilities.GetExceptionReport(exception));
            }

            var dialog = new BugReportFailedDialog(descriptionBuilder.ToString());
            GaltenixClient.Current.Dispatcher.Invoke(dialog.ShowDialog);
        }

        private static void ShowReportSucceededDialog(IExceptionInformation exceptionInformation, string issueKey)
        {
            var allowContinuation = ShouldAllowContinuation(exceptionInformation);
            var messageBuilder = new StringBuilder();
            // Example: the localized text, then a space, then the issue key.
            messageBuilder.Append(Language.GetLang("LANG_TECHNICAL_DATA_ERROR_REPORTED") + " " + issueKey);
            if (allowContinuation)
            {
                messageBuilder.AppendLine(Environment.NewLine);
                messageBuilder.Append(Language.GetLang("LANG_OK_TO_CONTINUE_CANCEL_TO_EXIT"));
            }

            var title = Language.GetLang("LANG_ERROR");

            GaltenixClient.Current.Dispatcher.Invoke(() =>
            {
                var result = MessageBox.Show(
                    messageBuilder.ToString(),
                    title,
                    allowContinuation ? MessageBoxButton.OKCancel : MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);

                // Cancel means exit; with continuation disallowed the only button is OK and the
                // client exits after it.
                if (!allowContinuation || result == MessageBoxResult.Cancel)
                {
                    ExitApplication(issueKey);
                }
            });
        }

        private static bool IsExceptionFromReporter(IExceptionInformation exceptionInformation)
        {
            var nameOfClass = typeof(ExceptionReporter).FullName;
            // Walks the exception and its nested exceptions, matching the full type name in each
            // stack trace with an ordinal comparison.
            return exceptionInformation.Exception
                .GetAllExceptionsRecursive()
                .Any(exception => exception?.StackTrace != null && exception.StackTrace.Contains(nameOfClass, StringComparison.Ordinal));
        }

        private static void ExitApplication(string issueKey)
        {
            // FailFast ends the process immediately, so pending finally blocks, including the
            // semaphore release, never run.
            Environment.FailFast($"An error occurred. Issue reported: {issueKey}");
        }
    }
}
