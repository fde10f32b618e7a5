using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A room name with the description rooms of that name are given.</summary>
    public class RoomNameDescription : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
