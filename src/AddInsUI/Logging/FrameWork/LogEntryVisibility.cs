/*
 * Decides whether a log entry always shows or shows only when all entries are shown.
 */
namespace AddIns.UI.Logging.FrameWork
{
    public enum LogEntryVisibility
    {
        Mandatory,
        Optional
    }
}
