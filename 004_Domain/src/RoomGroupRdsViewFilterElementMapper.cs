namespace Domain
{
    using Infrastructure;
    using Infrastructure.ORM;

    public class RoomGroupRdsViewFilterElementMapper : DbItemMapper<RoomGroupRdsViewFilterElement>
    {
        public RoomGroupRdsViewFilterElementMapper()
            : base("rfp_zone_view")
        {
            // FilterName is a string but stored as an integer column, so it must hold a numeric
            // text.
            this.Value("type")
                .BindTo(x => x.FilterName)
                .NotNullable()
                .WithAttributeType(new AttributeType(AttributeStorageType.In, AttributeDataType.Int));
            // All numbers are required, matching the fields EqualsViewFilter compares.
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
