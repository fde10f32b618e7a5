namespace Domain.Entities
{
    /// <summary>Maps the pictures of a room template (standard_room_image).</summary>
    public class RoomTemplateImageMapper : ImageMapper<RoomTemplateImage>
    {
        public RoomTemplateImageMapper()
            : base(new ImageMapperBuilder<RoomTemplateImage>("standard_room_image", "room_id"))
        {
        }
    }
}
