namespace Domain.Entities
{
    /// <summary>A picture of a room level.</summary>
    public class RoomLevelImage : Image
    {
    }
}
