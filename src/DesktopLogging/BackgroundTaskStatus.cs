namespace Desktop.Logging;

/// <summary>Where a background operation stands.</summary>
public enum BackgroundTaskStatus
{
    Pending,
    Running,
    Completed,
    Failed
}
