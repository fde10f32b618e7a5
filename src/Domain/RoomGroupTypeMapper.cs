using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps room group types (zone types).</summary>
    public class RoomGroupTypeMapper : DbItemMapper<RoomGroupType>
    {
        public RoomGroupTypeMapper()
            : base(new RoomGroupTypeMapperBuilder())
        {
        }

        private sealed class RoomGroupTypeMapperBuilder : DbItemMapperBuilderBase<RoomGroupType>
        {
            public RoomGroupTypeMapperBuilder()
                : base("zone_type")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME").NotNullable();
                Value("description").BindTo(x => x.Description).WithLabelConstant("LANG_DESCRIPTION");
            }
        }
    }
}
