/*
 * Maps view filter elements onto the "rfp_zone_view" relation. The relation declares no serial id;
 * it holds four non-nullable columns.
 */
namespace Domain
{
    using Infrastructure;
    using Infrastructure.ORM;
    using Infrastructure.ORM.MapperBuilders;

    public class RoomGroupRdsViewFilterElementMapper : DbItemMapper<RoomGroupRdsViewFilterElement>
    {
        public RoomGroupRdsViewFilterElementMapper()
            : base(new RoomGroupRdsViewFilterElementMapperBuilder())
        {
        }

        private sealed class RoomGroupRdsViewFilterElementMapperBuilder : DbItemMapperBuilderBase<RoomGroupRdsViewFilterElement>
        {
            public RoomGroupRdsViewFilterElementMapperBuilder()
                : base("rfp_zone_view")
            {
            }

            public override void Build()
            {
                // FilterName is the name of the room group type the filter belongs to.
                this.Value("type")
                    .BindTo(x => x.FilterName)
                    .NotNullable()
                    .WithAttributeType(new AttributeType(AttributeStorageType.String, AttributeDataType.Text));
                // The three number columns are the values EqualsViewFilter compares, so none of
                // them may be null in storage.
                this.Value("flag_no")
                    .BindTo(x => x.FlagNumber)
                    .NotNullable();
                this.Value("group_no")
                    .BindTo(x => x.GroupNumber)
                    .NotNullable();
                this.Value("group_element_no")
                    .BindTo(x => x.GroupElementNumber)
                    .NotNullable();
            }
        }
    }
}
