/*
 * Declares callbacks for reporting progress, a progress range, and errors with or without details.
 */
using JetBrains.Annotations;

namespace Frontend.Infrastructure.Documents
{
    [PublicAPI]
    public interface IFileProgress
    {
        void ShowError();
        void ReportError(string message, string details);
        void ReportError(string message);
        void ProgressChanged(int progress);
        void SetProgressRange(int range);
    }
}
