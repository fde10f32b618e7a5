using Infrastructure.ORM;

namespace Domain
{
    /// <summary>What rooms and room templates share.</summary>
    public abstract class AbstractRoom : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string RoomFunctionNumber { get; set; }
    }
}
