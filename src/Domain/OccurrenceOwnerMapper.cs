using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the owners an occurrence can have.</summary>
    public class OccurrenceOwnerMapper : DbItemMapper<OccurrenceOwner>
    {
        public OccurrenceOwnerMapper()
            : base(new OccurrenceOwnerMapperBuilder())
        {
        }

        private sealed class OccurrenceOwnerMapperBuilder : DbItemMapperBuilderBase<OccurrenceOwner>
        {
            public OccurrenceOwnerMapperBuilder()
                : base("occurrence_owner")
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
