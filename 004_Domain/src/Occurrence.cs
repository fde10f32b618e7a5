using Infrastructure.ORM;

namespace Domain
{
    /// <summary>An occurrence of an article (equipment) in a room.</summary>
    public class Occurrence : DbParametricItem, ISupportImage, ISupportFile<OccurrenceFile>
    {
        public int Id { get; set; }

        public string ClassificationNumber { get; set; }

        public int ArticleId { get; set; }

        public int? RoomId { get; set; }

        public decimal Quantity { get; set; }

        public decimal ExistingQuantity { get; set; }

        /// <summary>The id of the occurrence's primary system; 0 when it has none.</summary>
        public int PrimarySystemId { get; set; }

        /// <summary>The occurrence this one is a sub-occurrence of; null for a main occurrence.</summary>
        public int? ParentOccurrenceId { get; set; }

        public bool IsSubOccurrence => ParentOccurrenceId.HasValue;

        /// <summary>The occurrence as the user knows it: its number.</summary>
        public string Label => ClassificationNumber;
    }
}
