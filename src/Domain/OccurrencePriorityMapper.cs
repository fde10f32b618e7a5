using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the priorities an occurrence can have.</summary>
    public class OccurrencePriorityMapper : DbItemMapper<OccurrencePriority>
    {
        public OccurrencePriorityMapper()
            : base(new OccurrencePriorityMapperBuilder())
        {
        }

        private sealed class OccurrencePriorityMapperBuilder : DbItemMapperBuilderBase<OccurrencePriority>
        {
            public OccurrencePriorityMapperBuilder()
                : base("occurrence_priority")
            {
            }

            public override void Build()
            {
                Value("code").BindTo(x => x.Code).WithAttributeType(new AttributeType(AttributeStorageType.String, AttributeDataType.Id));
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
            }
        }
    }
}
