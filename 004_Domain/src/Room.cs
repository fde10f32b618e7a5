namespace Domain
{
    /// <summary>A room of the project, placed on a room level.</summary>
    public class Room : GenericRoom, ISupportImage, ISupportFile<RoomFile>
    {
        public int LevelId { get; set; }

        public bool Deleted { get; set; }
    }
}
