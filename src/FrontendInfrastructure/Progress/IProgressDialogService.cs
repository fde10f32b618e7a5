using Frontend.Controls.WPF.Progress;

namespace Frontend.Infrastructure.Progress
{
    /// <summary>
    /// The progress dialog the asynchronous savers ask for: the background progress dialog
    /// (<see cref="IBackgroundProgressDialogService"/>) with its options set fluently.
    /// </summary>
    public interface IProgressDialogService : IBackgroundProgressDialogService, IProgressDialogBuilder<IProgressDialogService>
    {
    }
}
