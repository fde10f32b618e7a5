namespace Domain
{
    /// <summary>A change history row of one Room.</summary>
    public class RoomLogEntry : LogEntryBase
    {
        public Room Room { get; set; }
    }
}
