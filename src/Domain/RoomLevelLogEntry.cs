namespace Domain
{
    /// <summary>A change history row of one RoomLevel.</summary>
    public class RoomLevelLogEntry : LogEntryBase
    {
        public RoomLevel RoomLevel { get; set; }
    }
}
