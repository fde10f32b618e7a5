using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A kind of sub-article link between articles (an article's sub-articles are grouped by it).</summary>
    public class SubArticleCategory : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
