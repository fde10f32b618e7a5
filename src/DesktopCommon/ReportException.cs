/*
 * Handles unhandled exceptions for the desktop client. ReportUnhandledException lets only one
 * report run at a time and checks for font-manager exceptions. It then hands over to
 * DoReportUnhandledException, which picks a path: a debug prompt, or a bug-report dialog that
 * sends the report through Bugreporter, followed by a continue-or-exit prompt. All UI work runs
 * through a dispatcher. Leaving the application ends the process with Environment.FailFast.
 * GetReporterInformation is set from outside and supplies the reporter details attached to each
 * sent report.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Desktop.Common.Dialogs;
using Frontend.Infrastructure;
using Frontend.WPF.Services;
using Infrastructure;
using Infrastructure.Exceptions;
using Infrastructure.Integration;
using Languages;

namespace Desktop.Common
{
    public static class ReportException
    {
        /// <summary>
        /// The lock and the flag together keep reports from running concurrently.
        /// </summary>
        private static readonly object CurrentlyReportingLock = new object();
        private static bool isCurrentlyReporting;

        public static Func<ExceptionReporterInformation> GetReporterInformation { get; set; }
        
        public static void ReportUnhandledException(ExceptionReportInformation reportInfo, Dispatcher disp = null)
        {
            // Fast exit without taking the lock; the check is repeated inside the lock.
            if (isCurrentlyReporting)
            {
                return;
            }

            lock (CurrentlyReportingLock)
            {
                // Monitor locks are reentrant, so a nested call on the same thread, such as one
                // raised while the report dialog is open, gets past the lock and is stopped only
                // by this flag.
                if (isCurrentlyReporting)
                {
                    return;
                }

                isCurrentlyReporting = true;

                try
                {
                    var handler = new SystemFontManagerExceptionHandler(new MessageBoxService());
                    handler.CheckExceptions(reportInfo.OriginalException, reportInfo.InnerException);
                    
                    DoReportUnhandledException(reportInfo, disp);
                }
                finally
                {
                    // Reset even if reporting throws, so later exceptions can still be reported.
                    isCurrentlyReporting = false;
                }
            }
        }

        private static void DoReportUnhandledException(ExceptionReportInformation reportInfo, Dispatcher disp = null)
        {
            var allowContinuation = ShouldAllowContinuation(reportInfo);
            var dispatcher = disp ?? GaltenixClient.Current?.Dispatcher;
            
            // Nothing is shown once there is no client or its dispatcher is shutting down. This
            // check uses the client's dispatcher even when disp was passed.
            if (GaltenixClient.Current == null || GaltenixClient.Current.Dispatcher.HasShutdownStarted)
            {
                return;
            }
            
            // In debug builds nothing is sent. A non-continuable error is rethrown, and a
            // continuable one gets the debug prompt.
            if (GaltenixInfo.DebugBuild())
            {
                if (!allowContinuation)
                {
                    throw new GaltenixException(reportInfo.OriginalException?.Message ?? reportInfo.ExceptionMessage, reportInfo.OriginalException);
                }

                dispatcher.Invoke(() => HandleDebugContinuation(reportInfo.OriginalException));
                return;
            }

            string issueKey = null;
            var reportException = false;
            
            try
            {
                dispatcher.Invoke(() =>
                {
                    var errorDialog = new BugReportRequestDialog(allowContinuation);

                    try
                    {
                        // A null dialog result counts as declining.
                        reportException = errorDialog.ShowDialog().GetValueOrDefault();
                    }
                    catch (Exception)
                    {
                        // If the dialog itself throws, the exception is sent with no reporter
                        // information. reportException stays false, so no second report follows.
                        Bugreporter.ReportException(reportInfo, null);
                    }

                    if (!reportException)
                    {
                        return;
                    }

                    reportInfo.Comment = errorDialog.GetComment();
                    issueKey = Bugreporter.ReportException(reportInfo, GetReporterInformation != null ? GetReporterInformation() : GetDefaultExceptionInfo());
                });
            }
            catch (Exception e)
            {
                // Reached when the dialog or the send throws. It shows both the original error and
                // the reporting error, then returns without exiting.
                dispatcher.Invoke(() =>
                {
                    UnableToReport((reportInfo.OriginalException != null
                                       ? Bugreporter.GetExceptionReport(reportInfo.OriginalException)
                                       : reportInfo.ExceptionMessage) +
                                   Environment.NewLine +
                                   Bugreporter.GetExceptionReport(e));
                });
                
                return;
            }

            // Continues when the user declined, or when the user agreed and an issue key came
            // back. Agreeing without a key falls to the else branch and its "unable to report"
            // dialog.
            if (reportException && issueKey != null || !reportException)
            {
                if (!allowContinuation)
                {
                    if (reportException)
                    {
                        dispatcher.Invoke(() => MessageBox.Show(
                            Language.GetLang("LANG_TECHNICAL_DATA_ERROR_REPORTED") + " " + issueKey,
                            Language.GetLang("LANG_ERROR"), MessageBoxButton.OK,
                            MessageBoxImage.Asterisk));
                    }

                    // A non-continuable error ends the process after the optional confirmation of
                    // the issue key.
                    ExitApplication(issueKey);
                    return;
                }
                
                // The message is built from the optional extra message line, then the reported
                // issue key, then the OK-to-continue prompt.
                var msg = !string.IsNullOrWhiteSpace(reportInfo.ExtraExceptionMessage)
                    ? reportInfo.ExtraExceptionMessage + Environment.NewLine
                    : string.Empty;

                if (reportException)
                {
                    msg += Language.GetLang("LANG_TECHNICAL_DATA_ERROR_REPORTED") + " " + issueKey + "\n\n";
                }

                msg += Language.GetLang("LANG_OK_TO_CONTINUE_CANCEL_TO_EXIT");

                MessageBoxResult res = MessageBoxResult.No;

                dispatcher.Invoke(() => res = MessageBox.Show(msg, Language.GetLang("LANG_ERROR"),
                    MessageBoxButton.OKCancel, MessageBoxImage.Hand));
                
                // Only Cancel exits; OK lets the application continue.
                if (res == MessageBoxResult.Cancel)
                {
                    ExitApplication(issueKey);
                }
            }
            else
            {
                dispatcher.Invoke(() =>
                {
                    UnableToReport(reportInfo.OriginalException != null
                                       ? Bugreporter.GetExceptionReport(reportInfo.OriginalException)
                                       : reportInfo.ExceptionMessage);
                });
            }
        }

        private static ExceptionReporterInformation GetDefaultExceptionInfo()
        {
            var exInfo = new ExceptionReporterInformation();
            exInfo.FullName = "Not set by application, this is a bug";
            return exInfo;
        }

        private static bool ShouldAllowContinuation(ExceptionReportInformation reportInfo)
        {
            // Example: a release config with AllowContinuation false returns true. Only the
            // Development or Debug configs, outside a plugin client, can return false.
            var buildConfig = GaltenixInfo.BuildConfig();
            var allowedToContinue = reportInfo.AllowContinuation;
            var devOrDebug = (buildConfig == BuildConfigNames.Development ||
                              buildConfig == BuildConfigNames.Debug);
            
            return allowedToContinue || !devOrDebug || GaltenixClient.Current?.IsPlugin == true;
        }

        private static void HandleDebugContinuation(Exception exception)
        {
            // Yes continues, No exits with an empty issue key, and Cancel breaks into the
            // debugger.
            switch (MessageBox.Show(
                "This would have been autoreported and client exited!\n\n" + exception?.Message + "\n" +
                exception?.InnerException?.Message + "\n\nPress Yes to continue - No to exit - Cancel to break into debugger.",
                "APPLICATION ERROR", MessageBoxButton.YesNoCancel, MessageBoxImage.Hand))
            {
                case MessageBoxResult.Cancel:
                    System.Diagnostics.Debugger.Break();
                    break;
                case MessageBoxResult.No:
                    ExitApplication(string.Empty);
                    break;
            }
        }

        private static void UnableToReport(string info)
        {
            var res = TaskDialogInterop.TaskDialog
                .Show(new TaskDialogInterop.TaskDialogOptions
                {
                    Title = Language.GetLang("LANG_ERROR"),
                    MainIcon = TaskDialogInterop.VistaTaskDialogIcon.Error,
                    MainInstruction = Language.GetLang("LANG_UNABLE_TO_REPORT") ?? "",
                    CommonButtons = TaskDialogInterop.TaskDialogCommonButtons.Close,
                    ExpandedInfo = info,
                    CustomButtons = new[]
                    {
                        Language.GetLang("LANG_COPY_TO_CLIPBOARD"),
                        Language.GetLang("LANG_CLOSE")
                    }
                }).CustomButtonResult;

            // Only index 0, the first custom button, copies the text. Close, the second button or
            // a missing custom result return.
            if (res != 0)
            {
                return;
            }

            Clipboard.SetText(info);
            MessageBox.Show(Language.GetLang("LANG_DATA_COPIED_TO_CLIPBOARD"), Language.GetLang("LANG_INFORMATION"),
                MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        private static void ExitApplication(string issueKey)
        {
            // FailFast ends the process at once, without running finally blocks or finalizers.
            // issueKey is null or empty when nothing was reported.
            Environment.FailFast("An error occurred. Issue reported: " + issueKey);
        }
    }
}
