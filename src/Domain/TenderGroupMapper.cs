using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the groups of the tender tree.</summary>
    public class TenderGroupMapper : DbItemMapper<TenderGroup>
    {
        public TenderGroupMapper()
            : base(new TenderGroupMapperBuilder())
        {
        }

        /// <summary>
        /// The number of groups directly below the group, read with the groups when asked for.
        /// </summary>
        public DbSelectAttributeDefinition GetChildTenderGroupCount()
        {
            return new DbSelectAttributeDefinition($"child_tender_group_count", $"child_tender_group_count",
                "SELECT count(*)::int FROM article_tender_structure c WHERE c.parent = article_tender_structure.level_id",
                "child_tender_group_count", new AttributeType(AttributeDataType.Int), null);
        }

        private sealed class TenderGroupMapperBuilder : DbItemMapperBuilderBase<TenderGroup>
        {
            public TenderGroupMapperBuilder()
                : base("article_tender_structure")
            {
            }

            public override void Build()
            {
                SerialId("level_id").WithPublicId("id").BindTo(x => x.Id);
                Value("parent").BindTo(x => x.ParentId);
                Value("no").BindTo(x => x.Code).WithLabelConstant("LANG_NUMBER");
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
            }
        }
    }
}
