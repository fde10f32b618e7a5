using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM;

namespace Domain
{
    public static class OccurrenceFilters
    {
        /// <summary>The occurrences of the articles.</summary>
        public static DbFilter GetForArticles(IEnumerable<Article> articles)
        {
            return DbFilter.For<Occurrence>(f => f.Where(o => o.ArticleId).In(articles.Select(a => a.Id).ToList()));
        }
    }
}
