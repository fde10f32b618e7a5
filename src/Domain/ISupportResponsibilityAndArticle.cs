/*
 * Describes an object with a settable Responsibility and a read-only Article.
 */
namespace Domain
{
    public interface ISupportResponsibilityAndArticle
    {
        Responsibility Responsibility { get; set; }
        Article Article { get; }
    }
}
