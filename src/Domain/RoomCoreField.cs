using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A description field that every room has (its value is kept per room).</summary>
    public class RoomCoreField : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Position { get; set; }

        public bool ReadOnly { get; set; }
    }
}
