/*
 * Chooses the article source: type products when the configuration is type based, elements
 * otherwise, both given the same store delegate and attribute configuration.
 */
using System;
using Ifc.Base;
using Integration.Concepts.ExternalDataSources.Articles;

namespace Integration.Ifc.Articles
{
    public static class GetIfcArticlesStrategy
    {
        public static IGetIfcArticles Create(
            Func<IIfcObjectStore> getStore,
            IHaveArticleConfiguration confContainer) =>
            confContainer.IsTypeBased
                ? (IGetIfcArticles)new GetIfcArticlesFromTypes(getStore, confContainer.Configuration)
                : new GetIfcArticlesFromElements(getStore, confContainer.Configuration);
    }
}
