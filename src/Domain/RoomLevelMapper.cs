using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the levels of the room function structure.</summary>
    public class RoomLevelMapper : DbItemMapper<RoomLevel>
    {
        public RoomLevelMapper()
            : base(new RoomLevelMapperBuilder())
        {
        }

        private sealed class RoomLevelMapperBuilder : DbItemMapperBuilderBase<RoomLevel>
        {
            public RoomLevelMapperBuilder()
                : base("room_function_structure")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("project_id").BindTo(x => x.ProjectId);
                Value("no").BindTo(x => x.Number).WithLabelConstant("LANG_NUMBER");
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("parent").BindTo(x => x.ParentId);
                HasMany(x => x.Rooms, "level");
            }
        }
    }
}
