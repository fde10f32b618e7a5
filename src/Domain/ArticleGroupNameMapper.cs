using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the names of the article function structure's depths.</summary>
    public class ArticleGroupNameMapper : DbItemMapper<ArticleGroupName>
    {
        public ArticleGroupNameMapper()
            : base(new ArticleGroupNameMapperBuilder())
        {
        }

        private sealed class ArticleGroupNameMapperBuilder : DbItemMapperBuilderBase<ArticleGroupName>
        {
            public ArticleGroupNameMapperBuilder()
                : base("article_func_structure_name")
            {
            }

            public override void Build()
            {
                Value("no").BindTo(x => x.Position).WithAttributeType(new AttributeType(AttributeStorageType.Int, AttributeDataType.Id));
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
            }
        }
    }
}
