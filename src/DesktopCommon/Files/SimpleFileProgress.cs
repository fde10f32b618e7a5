using Frontend.Controls.WPF;
using Frontend.Infrastructure.Documents;
using Languages;

namespace Desktop.Common.Files
{
    /// <summary>
    /// The progress of a file transfer that shows no progress window: the progress is only kept,
    /// and an error is shown through the error presenter.
    /// </summary>
    public class SimpleFileProgress : IFileProgress
    {
        private readonly IErrorPresenter errorPresenter;

        public SimpleFileProgress(IErrorPresenter errorPresenter)
        {
            this.errorPresenter = errorPresenter;
        }

        public int Progress { get; private set; }

        public int Range { get; private set; }

        public void ShowError()
        {
        }

        public void ReportError(string message, string details)
        {
            errorPresenter.PresentError(Language.GetLang("LANG_ERROR"), message, details);
        }

        public void ReportError(string message)
        {
            ReportError(message, string.Empty);
        }

        public void ProgressChanged(int progress)
        {
            Progress = progress;
        }

        public void SetProgressRange(int range)
        {
            Range = range;
        }
    }
}
