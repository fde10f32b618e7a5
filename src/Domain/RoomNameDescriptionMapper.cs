using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the room names with their descriptions.</summary>
    public class RoomNameDescriptionMapper : DbItemMapper<RoomNameDescription>
    {
        public RoomNameDescriptionMapper()
            : base(new RoomNameDescriptionMapperBuilder())
        {
        }

        private sealed class RoomNameDescriptionMapperBuilder : DbItemMapperBuilderBase<RoomNameDescription>
        {
            public RoomNameDescriptionMapperBuilder()
                : base("room_name_description")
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
