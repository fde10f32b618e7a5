/*
 * Wraps an external article and a key as a modelled article container, passing the label and id
 * through from the article. Both constructor arguments are checked before any property is set.
 */
namespace Integration.Ifc.Importer
{
    using Integration.Concepts.Components.Concepts;
    using Integration.Concepts.Components.Loading;
    using Integration.Concepts.Components.Loading.Modelled;

    using Integration.Concepts.ExternalDataSources.Articles;

    using Infrastructure.Extensions;

    using Integration.Concepts.Model;

    public class ModelledIfcArticleContainer : IModelledArticleContainer
    {
        public ModelledIfcArticleContainer(IExternalArticle ifcArticle, ModelledArticleKey key)
        {
            ifcArticle.ThrowIfNull(nameof(ifcArticle));
            key.ThrowIfNull(nameof(key));
            this.Key = key;

            this.ModelledArticle = ifcArticle;
        }

        public IExternalArticle ModelledArticle { get; }

        public string Label => this.ModelledArticle.Label;

        public string UniqueId => this.ModelledArticle.Id;

        /// <summary>
        /// A string is assigned to ModelledArticleExtId here, so the type must have an implicit
        /// conversion from string, and the external id is always the article's Id.
        /// </summary>
        public ModelledArticleExtId ExtID => this.UniqueId;

        public ModelledArticleKey Key { get; }

        /// <summary>
        /// Returns the same text as Label. The article carries no separate description.
        /// </summary>
        public string Description => this.ModelledArticle.Label;
    }
}
