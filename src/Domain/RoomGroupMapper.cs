using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps room groups (zones) with their room group type.</summary>
    public class RoomGroupMapper : DbItemMapper<RoomGroup>
    {
        public RoomGroupMapper()
            : base(new RoomGroupMapperBuilder())
        {
        }

        private sealed class RoomGroupMapperBuilder : DbItemMapperBuilderBase<RoomGroup>
        {
            public RoomGroupMapperBuilder()
                : base("zone")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME").NotNullable();
                Value("description").BindTo(x => x.Description).WithLabelConstant("LANG_DESCRIPTION");
                Value("color").BindTo(x => x.Color);
                Value("gross_net_factor").BindTo(x => x.PlannedGrossNetFactor).WithAttributeType(AttributeDataType.Decimal);
                BelongsTo<RoomGroupType>("zone_type").BindTo(x => x.GroupType);
            }
        }
    }
}
