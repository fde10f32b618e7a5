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
    public class IfcArticleHandler : IfcObjectHandler<Domain.Article, IExternalArticle>
    {
        public IfcArticleHandler(IIfcConfigurationProvider configurationProvider, IfcExternalArticleAttributeManager attributeManager,
            Func<IIfcObjectStore> getStore, ISyncMatchFactory matchFactory)
            : base(configurationProvider, attributeManager, getStore, matchFactory)
        {
        }

        public override IAttributeConfiguration AttributeConfiguration => ConfigurationProvider.GetCurrentArticleAttributeConfiguration();

        public override IEnumerable<IExternalArticle> GetExternalItems()
        {
            return GetIfcArticlesStrategy.Create(GetStore, new ArticleConfig(AttributeConfiguration)).GetExternalItems();
        }
    }
}
