/*
 * Pairs stored articles with external articles by handing both lists to the article object handler
 * of the current external data source. Before that it checks that neither list is null or has
 * duplicates, and that a source is connected.
 */
using System.Collections.Generic;
using Domain;
using Integration.Concepts.ConnectionStatus;
using Infrastructure.Extensions;

namespace Integration.Concepts.ExternalDataSources.Articles
{
	public sealed class ExternalArticleMatcher
	{
		private readonly IExternalDataSourceRegistry externalDataSourceRegistry;

		public ExternalArticleMatcher(IExternalDataSourceRegistry externalDataSourceRegistry)
		{
			this.externalDataSourceRegistry = externalDataSourceRegistry;
		}

		public ISyncMatchResult<IExternalArticle, Article> GetMatches(IEnumerable<Article> galtenixArticles, IEnumerable<IExternalArticle> externalArticles)
		{
			galtenixArticles.ThrowIfNull("galtenixArticles");
			galtenixArticles.ThrowIfNotDistinct("galtenixArticles");

			externalArticles.ThrowIfNull("externalArticles");
			externalArticles.ThrowIfNotDistinct("externalArticles");

			// GetCurrent can return null when nothing is connected, so the connection is checked
			// before the object handler is requested.
			externalDataSourceRegistry.GetCurrent().ThrowIfNotConnectedToExternalDataSource();

			var objectHandler = externalDataSourceRegistry.GetCurrent().GetObjectHandler<Article, IExternalArticle>();
			return objectHandler.GetMatchResult(galtenixArticles, externalArticles);
		}
	}
}
