namespace Frontend.Infrastructure;

/// <summary>
/// Published on the global messenger to tell the cache holders which caches to drop.
/// </summary>
public class CacheClearEvent
{
    private CacheClearEvent(CacheClearEventTypes eventType)
    {
        EventType = eventType;
    }

    public CacheClearEventTypes EventType { get; }

    public static CacheClearEvent GetEvent(CacheClearEventTypes eventType) => new CacheClearEvent(eventType);
}
