using Infrastructure.ORM;

namespace Domain
{
    /// <summary>An occurrence of an article in a room template.</summary>
    public class TemplateOccurrence : DbParametricItem
    {
        public int Id { get; set; }

        public int ArticleId { get; set; }

        public int RoomTemplateId { get; set; }

        public decimal Quantity { get; set; }

        public decimal ExistingQuantity { get; set; }
    }
}
