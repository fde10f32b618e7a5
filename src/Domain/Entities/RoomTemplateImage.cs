namespace Domain.Entities
{
    /// <summary>A picture of a room template.</summary>
    public class RoomTemplateImage : Image
    {
    }
}
