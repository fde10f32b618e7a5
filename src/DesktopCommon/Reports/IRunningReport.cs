/*
 * Receives progress and error text from a running report.
 */
namespace Desktop.Common.Reports
{
    public interface IRunningReport
    {
        void ReportProgress(string text);

        void ReportError(string text);
    }
}
