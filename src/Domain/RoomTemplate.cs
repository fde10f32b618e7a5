namespace Domain
{
    /// <summary>A room template (standard room) rooms and equipment lists are made from.</summary>
    public class RoomTemplate : GenericRoom, ISupportImage, ISupportFile<RoomTemplateFile>
    {
    }
}
