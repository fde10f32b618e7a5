/*
 * Pairs an attribute configuration with a flag saying whether it is type-based.
 */
namespace Integration.Concepts.ExternalDataSources.Articles
{
    public interface IHaveArticleConfiguration
    {
        bool IsTypeBased { get; }
        IAttributeConfiguration Configuration { get; }
    }
}
