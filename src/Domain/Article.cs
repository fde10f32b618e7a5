using Infrastructure.ORM;

namespace Domain
{
    /// <summary>An article (equipment type) of the project, filed under an article level.</summary>
    public class Article : DbParametricItem, ISupportImage, ISupportFile<ArticleFile>
    {
        private ArticleLevel level;

        public int Id { get; set; }

        public string Number { get; set; }

        public string Name { get; set; }

        public int ArticleLevelId { get; set; }

        /// <summary>The article level the article is filed under; setting it sets <see cref="ArticleLevelId"/>, which is what is saved.</summary>
        public ArticleLevel Level
        {
            get => level;
            set
            {
                level = value;
                ArticleLevelId = value?.Id ?? 0;
            }
        }

        /// <summary>
        /// The code the article has of the number-giving item classification; null for none.
        /// </summary>
        public string ClassificationNumber { get; set; }

        public Responsibility Responsibility { get; set; }

        public BudgetGroup BudgetGroup { get; set; }

        public string BimId { get; set; }

        /// <summary>Whether the article is to be placed in the model (to_be_modeled).</summary>
        public bool ToBeModeled { get; set; }

        /// <summary>The signed-in user's permission over the article (through its responsibility).</summary>
        public PermissionLevel UserPermission { get; set; }

        public string NumberAndName => string.IsNullOrEmpty(Number) ? Name : Number + " " + Name;

        /// <summary>The article this article is a child of; null for none.</summary>
        public Article Parent { get; set; }

        /// <summary>
        /// An article may be edited only by a user with write rights on equipment who has at least
        /// write permission over the article's responsibility.
        /// </summary>
        public bool IsReadOnly(IUserPermission user)
        {
            return !user.EquipmentRights.HasWritePermission() || UserPermission > PermissionLevel.Write;
        }
    }
}
