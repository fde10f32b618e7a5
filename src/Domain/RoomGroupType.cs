using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A kind of room grouping (zone type); each room belongs to at most one group of each type.</summary>
    public class RoomGroupType : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
