/*
 * Lets only one report run at a time through a non-modal legacy progress dialog. IsRunning is set
 * when a run starts and cleared in both the success and the error callback. A call made while a
 * run is active returns without doing anything. The error path always gives onFailure a
 * ReportResult with EndOfStream set.
 */
using Frontend.Controls.WPF;
using Frontend.Controls.WPF.Progress;
using Infrastructure.Framework.Execution;
using Languages;
using System;

namespace Desktop.Common.Reports
{
    [Singleton]
    internal class RunningReportsManager : IRunningReportsManager
    {
        public bool IsRunning { get; private set; }

        public void RunReport(Func<ReportResult> runReportAction, Action<ReportResult> onFailure, Action<ReportResult> onSuccess)
        {
            if (IsRunning)
            {
                return;
            }

            IsRunning = true;
            var settings = new LegacyProgressDialogSettings(true, false, true);
            LegacyProgressDialog.NonModalExecute(Language.GetLang("LANG_BUILDING_REPORT"), runReportAction, ex => HandleSuccess(ex, onSuccess), ex => HandleError(ex, onFailure), settings);
        }

        private void HandleSuccess(ProgressDialogResult successResult, Action<ReportResult> onSuccess)
        {
            // The flag is cleared only after onSuccess has returned.
            onSuccess((ReportResult)successResult.Result);
            IsRunning = false;
        }

        private void HandleError(ProgressDialogResult failedResult, Action<ReportResult> onFailure)
        {
            // The flag is cleared before onFailure runs, so the failure callback may start another
            // report.
            IsRunning = false;

            var onFailureOperationFailed = true;
            var unclosableWindows = string.Empty;
            // With no dialog result, the failure counts as failed and has an empty message.
            // Otherwise the dialog's OperationFailed flag and its error message are used, and that
            // message is null when there is no error.
            if (failedResult != null)
            {
                onFailureOperationFailed = failedResult.OperationFailed;
                unclosableWindows = failedResult?.Error?.Message;
            }

            onFailure(new ReportResult { EndOfStream = true, Error = onFailureOperationFailed, ErrorMessage = unclosableWindows });
        }
    }
}
