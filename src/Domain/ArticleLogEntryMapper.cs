using Infrastructure;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>Maps the change history rows of Article items (log_article).</summary>
    public class ArticleLogEntryMapper : DbItemMapper<ArticleLogEntry>
    {
        public ArticleLogEntryMapper()
            : base(new ArticleLogEntryMapperBuilder())
        {
        }

        private sealed class ArticleLogEntryMapperBuilder : LogEntryMapperBuilderBase<ArticleLogEntry>
        {
            public ArticleLogEntryMapperBuilder()
                : base("log_article")
            {
            }

            protected override void BuildLoggedItem()
            {
                BelongsTo<Article>("article_id").BindTo(x => x.Article).AsReadOnly();
            }
        }
    }
}
