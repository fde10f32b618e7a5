/*
 * Runs a function that produces a ReportResult, with failure and success callbacks, and reports
 * whether a report is running.
 */
namespace Desktop.Common.Reports
{
    public interface IRunningReportsManager
    {
        bool IsRunning { get; }
        void RunReport(System.Func<ReportResult> runReportAction, System.Action<ReportResult> onFailure, System.Action<ReportResult> onSuccess);
    }
}
