namespace Desktop.Common.Events
{
    /// <summary>
    /// Published on the global messenger when the user opens the settings; a connection to an
    /// external service that depends on them (Bimplus) is closed on it.
    /// </summary>
    public sealed class SettingsOpenedEvent
    {
    }
}
