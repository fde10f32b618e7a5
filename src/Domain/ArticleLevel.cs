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

        /// <summary>The article view type the level sets for its articles and the levels below it; null for none.</summary>
        public string ViewType { get; set; }

        /// <summary>
        /// The level above; setting it sets <see cref="ParentId"/> to its id (a new level's
        /// parent is saved first).
        /// </summary>
        public ArticleLevel Parent
        {
            get => parent;
            set
            {
                parent = value;
                ParentId = value?.Id;
            }
        }

        private ArticleLevel parent;
    }
}
