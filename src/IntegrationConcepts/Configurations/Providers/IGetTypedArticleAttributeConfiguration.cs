/*
 * A contract that supplies the current article attribute configuration as an
 * IHaveArticleConfiguration.
 */
using Integration.Concepts.ExternalDataSources.Articles;

namespace Integration.Concepts.Configurations.Providers
{
    public interface IGetTypedArticleAttributeConfiguration
    {
        IHaveArticleConfiguration GetCurrentTypedArticleAttributeConfiguration();
    }
}
