using Infrastructure.ORM;

namespace Domain
{
    /// <summary>One group element an article view type (article_view) shows on the article form.</summary>
    public class ArticleViewFilterElement : DbParametricItem, IViewFilterElement
    {
        /// <summary>The view type (article_view_type) the element belongs to.</summary>
        public string FilterName { get; set; }

        public string FlagNumber { get; set; }

        public string GroupNumber { get; set; }

        public string GroupElementNumber { get; set; }

        public bool EqualsViewFilter(IViewFilterElement element)
        {
            return element != null &&
                   FlagNumber == element.FlagNumber &&
                   GroupNumber == element.GroupNumber &&
                   GroupElementNumber == element.GroupElementNumber;
        }
    }
}
