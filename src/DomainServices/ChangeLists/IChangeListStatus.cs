namespace Domain.Services.ChangeLists
{
    /// <summary>
    /// Whether writes are being logged to a change list, and the change list and note they are
    /// logged with.
    /// </summary>
    public interface IChangeListStatus
    {
        bool IsLoggingStarted { get; }

        int LogWithChangeListId { get; }

        string LogWithNote { get; }
    }
}
