using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A level of the article tree.</summary>
    public class ArticleLevel : DbParametricItem
    {
        public int Id { get; set; }

        public string Number { get; set; }

        public string Name { get; set; }

        public int? ParentId { get; set; }
    }
}
