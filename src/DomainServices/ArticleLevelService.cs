using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM;

namespace Domain.Services
{
    public class ArticleLevelService : IArticleLevelService
    {
        private readonly IDbItemBuilderFactory builderFactory;

        public ArticleLevelService(IDbItemBuilderFactory builderFactory)
        {
            this.builderFactory = builderFactory;
        }

        public bool HasChildren(ArticleLevel level)
        {
            return this.builderFactory.Get<ArticleLevel>()
                .GetCount(DbFilter.For<ArticleLevel>(f => f.Where(x => x.ParentId).IsEqualTo(level.Id))) > 0;
        }

        public HashSet<int> GetArticleLevelsWithArticles()
        {
            var articles = this.builderFactory.Get<Article>();
            var levelId = articles.Mapper.GetProperty(x => x.ArticleLevelId);
            return articles.GetItems(attributes: new[] { levelId })
                .Select(x => x.ArticleLevelId)
                .ToHashSet();
        }
    }
}
