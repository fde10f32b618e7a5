using Infrastructure.ORM;

namespace Domain.Entities
{
    /// <summary>
    /// The description of a picture stored for an item (the picture data itself is read when
    /// shown): which item it belongs to, its place in the item's pictures, who stored it and when.
    /// </summary>
    public abstract class Image : DbParametricItem
    {
        public int Id { get; set; }

        /// <summary>The id of the item the picture belongs to.</summary>
        public object EntityId { get; set; }

        public int Position { get; set; }

        public string Note { get; set; }

        public string UserName { get; set; }

        public global::System.DateTime Time { get; set; }

        /// <summary>Set when the user may not change the picture here (e.g. one shown from a template).</summary>
        public bool IsReadOnly { get; set; }
    }
}
