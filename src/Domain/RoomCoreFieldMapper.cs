using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the description fields of rooms.</summary>
    public class RoomCoreFieldMapper : DbItemMapper<RoomCoreField>
    {
        public RoomCoreFieldMapper()
            : base(new RoomCoreFieldMapperBuilder())
        {
        }

        private sealed class RoomCoreFieldMapperBuilder : DbItemMapperBuilderBase<RoomCoreField>
        {
            public RoomCoreFieldMapperBuilder()
                : base("room_description_field")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("position").BindTo(x => x.Position);
                Value("read_only").BindTo(x => x.ReadOnly);
            }
        }
    }
}
