/*
 * Builds articles from every IfcTypeProduct in the object store, including subtypes. Type products
 * are grouped by the string value of the configured key attribute, and each group becomes one
 * IfcArticle. Article groups come from the given factory, fed with the same type products. The
 * store delegate is invoked anew on each call.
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
    public class GetIfcArticlesFromTypes : IGetIfcArticles
    {
        private readonly Func<IIfcObjectStore> loader;
        private readonly IAttributeConfiguration configuration;

        public GetIfcArticlesFromTypes(Func<IIfcObjectStore> loader, IAttributeConfiguration configuration)
        {
            this.loader = loader;
            this.configuration = configuration;
        }

        /// <summary>
        /// For example, types keyed X, Y and X give two articles; grouping is deferred until
        /// enumeration.
        /// </summary>
        public IEnumerable<IExternalArticle> GetExternalItems() => this.loader()
            .GetAllWithSubtypes<IfcTypeProduct>()
            .Select(o => new
            {
                Article = new IfcArticle(o).GetElementValue(this.configuration.ExternalAttributeKeyDefinition)
                    .StringValue,
                Object = o,
            })
            .GroupBy(x => x.Article, x => x.Object)
            .Select(Encapsulate);

        public IEnumerable<IExternalArticleLevel> GetArticleGroups(IfcCreateArticleGroups ifcModelFactory)
        {
            var objects = this.loader().GetAllWithSubtypes<IfcTypeProduct>();
            return ifcModelFactory.CreateArticleGroups(objects);
        }

        /// <summary>
        /// Unlike the element variant, the group is passed as is without copying it to a list.
        /// </summary>
        private static IfcArticle Encapsulate(IEnumerable<IfcTypeProduct> source)
        {
            return new IfcArticle(source);
        }
    }
}
