namespace Domain.Entities
{
    /// <summary>Maps the pictures of a room (room_image).</summary>
    public class RoomImageMapper : ImageMapper<RoomImage>
    {
        public RoomImageMapper()
            : base(new ImageMapperBuilder<RoomImage>("room_image", "room_id"))
        {
        }
    }
}
