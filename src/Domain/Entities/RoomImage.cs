namespace Domain.Entities
{
    /// <summary>A picture of a room.</summary>
    public class RoomImage : Image
    {
    }
}
