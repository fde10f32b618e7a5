using Infrastructure.ORM;

namespace Domain
{
    /// <summary>
    /// One code of a classification type, e.g. "432" "Ventilation".
    /// </summary>
    public class ClassificationEntry : DbParametricItem
    {
        public int Id { get; set; }

        public ClassificationType ClassificationType { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>The entry the entry is filed under; null for an entry at the top.</summary>
        public int? ParentId { get; set; }

        /// <summary> The code and the name as shown in lists, e.g. "432 Ventilation". </summary>
        public string CodeAndName => string.IsNullOrEmpty(Name) ? Code : Code + " " + Name;
    }
}
