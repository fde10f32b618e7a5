/*
 * States passed, along with a value, by the log manager's ProgressChanged event.
 */
namespace AddIns.UI.Logging.FrameWork
{
    public enum ProgressState
    {
        Stopped,

        Indeterminate,

        InProgress
    }
}
