using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps articles with their responsibility.</summary>
    public class ArticleMapper : DbItemMapper<Article>
    {
        public ArticleMapper()
            : base(new ArticleMapperBuilder())
        {
        }

        private sealed class ArticleMapperBuilder : DbItemMapperBuilderBase<Article>
        {
            public ArticleMapperBuilder()
                : base("article")
            {
            }

            public override void Build()
            {
                SerialId("article_id").WithPublicId("id").BindTo(x => x.Id);
                Value("no").BindTo(x => x.Number).WithLabelConstant("LANG_NUMBER");
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("level_id").BindTo(x => x.ArticleLevelId);
                BelongsTo<Responsibility>("responsibility").BindTo(x => x.Responsibility).ForeignKeyType(AttributeStorageType.String);
                BelongsTo<BudgetGroup>("budget_group").BindTo(x => x.BudgetGroup).ForeignKeyType(AttributeStorageType.String);
            }
        }
    }
}
