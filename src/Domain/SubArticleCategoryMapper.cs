using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the sub-article categories (article_sub_article.article_sub_category_id refers to them).</summary>
    public class SubArticleCategoryMapper : DbItemMapper<SubArticleCategory>
    {
        public SubArticleCategoryMapper()
            : base(new SubArticleCategoryMapperBuilder())
        {
        }

        private sealed class SubArticleCategoryMapperBuilder : DbItemMapperBuilderBase<SubArticleCategory>
        {
            public SubArticleCategoryMapperBuilder()
                : base("article_sub_category")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
            }
        }
    }
}
