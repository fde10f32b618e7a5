/*
 * Wraps an attribute configuration, rejecting a null one, and reports whether articles are keyed
 * by IFC types rather than by elements.
 */
using Infrastructure.Extensions;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources.Articles;

namespace Integration.Ifc.Articles
{
    public class ArticleConfig : IHaveArticleConfiguration
    {
        public ArticleConfig(IAttributeConfiguration configuration)
        {
            configuration.ThrowIfNull(nameof(configuration));
            this.Configuration = configuration;
        }

        /// <summary>
        /// True only when a key attribute definition exists and its external attribute id counts as
        /// a type key; a missing definition means element based.
        /// </summary>
        public bool IsTypeBased =>
            this.Configuration.KeyAttributeDefinition != null &&
            IfcConfigKey.IsTypeKey(this.Configuration.KeyAttributeDefinition.ExternalAttributeId);

        public IAttributeConfiguration Configuration { get; }
    }
}
