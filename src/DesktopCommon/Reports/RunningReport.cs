/*
 * Keeps a report ID and forwards progress and error text to the current legacy progress dialog,
 * both through the same Report call.
 */
using Frontend.Controls.WPF.Progress;
using Domain;
using TaskDialogInterop;

namespace Desktop.Common.Reports
{
    public class RunningReport : IRunningReport
    {
        internal RunningReport(int reportId)
        {
            ReportId = reportId;
        }

        internal int ReportId { get; }

        public void ReportProgress(string text)
        {
            LegacyProgressDialog.Current.Report(text);
        }

        public void ReportError(string text)
        {
            LegacyProgressDialog.Current.Report(text);
        }
    }
}
