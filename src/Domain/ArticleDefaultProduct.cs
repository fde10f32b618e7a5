/*
 * Holds a default product of an article: its number, name, model, make, supplier and manufacturer
 * firms, and the id of the owning article.
 */
namespace Domain
{
    using Infrastructure.ORM;
    using Languages;

    public class ArticleDefaultProduct : DbParametricItem, IProduct
    {
        public int Id { get; set; }

        public string Number { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// String concatenation turns a null part into empty text, so Number "A1" with Name "Pipe"
        /// gives "A1 - Pipe", and a null Number gives " - Pipe".
        /// </summary>
        public string Label => this.Number + " - " + this.Name;

        public Firm Supplier { get; set; }

        public Firm Manufacturer { get; set; }

        public int ArticleId { get; set; }
        public string ModelNumber { get; set; }
        public string Make { get; set; }
    }
}
