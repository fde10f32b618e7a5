using Infrastructure.ORM;

namespace Domain
{
    /// <summary>
    /// A sub-article of an article (an article_sub_article row); the panes key the selection and
    /// focus of sub-articles on this type.
    /// </summary>
    public class SubArticle : DbParametricItem
    {
    }
}
