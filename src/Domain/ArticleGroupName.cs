using Infrastructure.ORM;

namespace Domain
{
    /// <summary>
    /// The name of one depth of the article function structure (article groups), e.g. depth 1
    /// "Main group".
    /// </summary>
    public class ArticleGroupName : DbParametricItem
    {
        /// <summary>The depth the name is given to, from 1 at the top.</summary>
        public int Position { get; set; }

        public string Name { get; set; }
    }
}
