/*
 * Builds a database filter that selects stored articles whose key attribute equals the key value
 * of any given external article.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Integration.Concepts.ExternalDataSources.Articles
{
	public sealed class ArticlesMatchFilterStore
	{
		private readonly IIfcConfigurationProvider configurationProvider;

		public ArticlesMatchFilterStore(IIfcConfigurationProvider configurationProvider)
		{
			this.configurationProvider = configurationProvider;
		}

		public DbFilter GetMatchingGaltenixArticlesFilter(IEnumerable<IExternalArticle> externalArticles)
		{
			externalArticles.ThrowIfNullOrEmpty("externalArticles");

			var externalArticlesList = externalArticles.AsList();

			// The key configuration pairs a database attribute with its external counterpart.
			// External values are read through the external attribute and matched against the
			// database one.
			IAttributeConfigurationElement key = configurationProvider.GetCurrentArticleAttributeConfiguration().KeyAttributeDefinition;
			var definition = key.GaltenixAttributeDefinition as DbAttributeDefinition;
			// Duplicate key values are dropped. For example, external articles keyed A, A and B
			// give an In filter over A and B.
			return DbFilter.In(definition,
				externalArticlesList.Select(e => e.GetElementValue(key.ExternalAttributeDefinition).Value).Distinct());
		}
	}
}
