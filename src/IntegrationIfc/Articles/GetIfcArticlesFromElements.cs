/*
 * Builds articles from every IfcElement in the object store, including subtypes. Elements are
 * grouped by the string value of the configured key attribute, and each group becomes one
 * IfcArticle. Article groups come from the given factory, fed with the same elements. The store
 * delegate is invoked anew on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources.Articles;

namespace Integration.Ifc.Articles
{
    public class GetIfcArticlesFromElements : IGetIfcArticles
    {
        private readonly Func<IIfcObjectStore> loader;
        private readonly IAttributeConfiguration configuration;

        public GetIfcArticlesFromElements(Func<IIfcObjectStore> loader, IAttributeConfiguration configuration)
        {
            this.loader = loader;
            this.configuration = configuration;
        }

        public IEnumerable<IExternalArticleLevel> GetArticleGroups(IfcCreateArticleGroups ifcModelFactory)
        {
            var objects = this.loader().GetAllWithSubtypes<IfcElement>();
            return ifcModelFactory.CreateArticleGroups(objects);
        }

        /// <summary>
        /// For example, three elements with key values A, A and B yield two articles, one holding
        /// two elements; grouping runs only when the result is enumerated.
        /// </summary>
        public IEnumerable<IExternalArticle> GetExternalItems() => this.loader()
            .GetAllWithSubtypes<IfcElement>()
            .Select(o => new
            {
                article = new IfcArticle(o).GetElementValue(this.configuration.ExternalAttributeKeyDefinition)
                    .StringValue,
                Object = o,
            })
            .GroupBy(x => x.article, x => x.Object)
            .Select(Encapsulate);

        private static IfcArticle Encapsulate(IEnumerable<IfcElement> objects)
        {
            // The group is copied into a list before wrapping, so the article receives a list
            // rather than the grouping enumerable.
            objects = objects.ToList();
            return new IfcArticle(objects);
        }
    }
}
