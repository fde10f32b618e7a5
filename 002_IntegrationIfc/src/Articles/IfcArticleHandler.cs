using System;
using System.Collections.Generic;
using Ifc.Base;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.Syncing;

namespace Integration.Ifc.Articles
{
    /// <summary>
    /// The articles of the IFC data source: the model's types or elements sharing a key value (see
    /// <see cref="GetIfcArticlesStrategy"/>), matched with the database's articles by the key of the
    /// article configuration in use.
    /// </summary>
    public class IfcArticleHandler : IExternalObjectHandler<Domain.Article, IExternalArticle>
    {
        private readonly IIfcConfigurationProvider configurationProvider;
        private readonly IfcExternalArticleAttributeManager attributeManager;
        private readonly Func<IIfcObjectStore> getStore;
        private readonly ISyncMatchFactory matchFactory;

        public IfcArticleHandler(IIfcConfigurationProvider configurationProvider, IfcExternalArticleAttributeManager attributeManager,
            Func<IIfcObjectStore> getStore, ISyncMatchFactory matchFactory)
        {
            this.configurationProvider = configurationProvider;
            this.attributeManager = attributeManager;
            this.getStore = getStore;
            this.matchFactory = matchFactory;
        }

        public IAttributeConfiguration AttributeConfiguration => configurationProvider.GetCurrentArticleAttributeConfiguration();

        public IExternalAttributeManager ExternalAttributeManager => attributeManager;

        public IEnumerable<IExternalArticle> GetExternalItems()
        {
            return GetIfcArticlesStrategy.Create(getStore, new ArticleConfig(AttributeConfiguration)).GetExternalItems();
        }

        public ISyncMatchResult<IExternalArticle, Domain.Article> GetMatchResult(IEnumerable<Domain.Article> items)
        {
            return GetMatchResult(items, GetExternalItems());
        }

        public ISyncMatchResult<IExternalArticle, Domain.Article> GetMatchResult(IEnumerable<Domain.Article> items, IEnumerable<IExternalArticle> externalItems)
        {
            return matchFactory.GetSyncManager<IExternalArticle, Domain.Article>(AttributeConfiguration).Match(items, externalItems, false);
        }

        /// <summary>Nothing is kept between calls: the articles are read from the store each time.</summary>
        public void OnDataSourceChanged()
        {
        }
    }
}
