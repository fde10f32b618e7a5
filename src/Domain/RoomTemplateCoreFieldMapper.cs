using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the description fields of room templates.</summary>
    public class RoomTemplateCoreFieldMapper : DbItemMapper<RoomTemplateCoreField>
    {
        public RoomTemplateCoreFieldMapper()
            : base(new RoomTemplateCoreFieldMapperBuilder())
        {
        }

        private sealed class RoomTemplateCoreFieldMapperBuilder : DbItemMapperBuilderBase<RoomTemplateCoreField>
        {
            public RoomTemplateCoreFieldMapperBuilder()
                : base("standard_room_description_field")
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
