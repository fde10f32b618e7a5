/*
 * Declares operations to list article attribute configurations, get and set the current one, and
 * invalidate cached attribute configurations.
 */
namespace Integration.Ifc.Articles
{
  using System.Collections.Generic;
  using Integration.Concepts;

  public interface IArticleIfcConfigurationProvider
  {
    void InvalidateCachedAttributeConfigurations();
    IEnumerable<IAttributeConfiguration> GetAllArticleConfigurations();
    IAttributeConfiguration GetArticleConfiguration();
    void SetArticleConfiguration( IAttributeConfiguration articleConfiguration );
  }
}
