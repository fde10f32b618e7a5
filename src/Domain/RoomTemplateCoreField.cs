using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A description field that every room template has (its value is kept per template).</summary>
    public class RoomTemplateCoreField : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Position { get; set; }

        public bool ReadOnly { get; set; }
    }
}
