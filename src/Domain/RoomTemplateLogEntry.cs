namespace Domain
{
    /// <summary>A change history row of one RoomTemplate.</summary>
    public class RoomTemplateLogEntry : LogEntryBase
    {
        public RoomTemplate RoomTemplate { get; set; }
    }
}
