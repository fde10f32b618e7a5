namespace Domain.Entities
{
    /// <summary>Maps the pictures of a room level (room_function_structure_image).</summary>
    public class RoomLevelImageMapper : ImageMapper<RoomLevelImage>
    {
        public RoomLevelImageMapper()
            : base(new ImageMapperBuilder<RoomLevelImage>("room_function_structure_image", "level_id"))
        {
        }
    }
}
