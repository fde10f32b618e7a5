using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the group elements of the article view types (article_view).</summary>
    public class ArticleViewFilterElementMapper : DbItemMapper<ArticleViewFilterElement>
    {
        public ArticleViewFilterElementMapper()
            : base(new ArticleViewFilterElementMapperBuilder())
        {
        }

        private sealed class ArticleViewFilterElementMapperBuilder : DbItemMapperBuilderBase<ArticleViewFilterElement>
        {
            public ArticleViewFilterElementMapperBuilder()
                : base("article_view")
            {
            }

            public override void Build()
            {
                Value("type").BindTo(x => x.FilterName).NotNullable();
                Value("flag_no").BindTo(x => x.FlagNumber).NotNullable();
                Value("group_no").BindTo(x => x.GroupNumber).NotNullable();
                Value("group_element_no").BindTo(x => x.GroupElementNumber).NotNullable();
            }
        }
    }
}
