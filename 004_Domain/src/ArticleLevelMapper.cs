using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the levels of the article tree.</summary>
    public class ArticleLevelMapper : DbItemMapper<ArticleLevel>
    {
        public ArticleLevelMapper()
            : base(new ArticleLevelMapperBuilder())
        {
        }

        private sealed class ArticleLevelMapperBuilder : DbItemMapperBuilderBase<ArticleLevel>
        {
            public ArticleLevelMapperBuilder()
                : base("article_func_structure")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("no").BindTo(x => x.Number).WithLabelConstant("LANG_NUMBER");
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("parent").BindTo(x => x.ParentId);
            }
        }
    }
}
