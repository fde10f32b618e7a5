using Infrastructure.ORM;

namespace Domain
{
    /// <summary>
    /// A group of the tender tree (a main group, tender group or sub group), e.g. "21 Walls".
    /// </summary>
    public class TenderGroup : DbParametricItem
    {
        public int Id { get; set; }

        /// <summary>The parent group; null for a group at the top of the tree.</summary>
        public int? ParentId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary> The code and the name as shown in lists, e.g. "21 Walls". </summary>
        public string CodeAndName => string.IsNullOrEmpty(Name) ? Code : Code + " " + Name;
    }
}
