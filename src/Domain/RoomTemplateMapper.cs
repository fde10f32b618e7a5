using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps room templates (standard rooms).</summary>
    public class RoomTemplateMapper : DbItemMapper<RoomTemplate>
    {
        public RoomTemplateMapper()
            : base(new RoomTemplateMapperBuilder())
        {
        }

        private sealed class RoomTemplateMapperBuilder : DbItemMapperBuilderBase<RoomTemplate>
        {
            public RoomTemplateMapperBuilder()
                : base("standard_room")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("room_func_no").BindTo(x => x.RoomFunctionNumber).WithLabelConstant("LANG_ROOM_FUNCTION_NUMBER");
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("description").BindTo(x => x.Description).WithLabelConstant("LANG_DESCRIPTION");
                Value("rfp_type").BindTo(x => x.RdsType).WithAttributeType(AttributeDataType.Int);
                Value("rfp_standard_room").BindTo(x => x.RdsTemplateId);
            }
        }
    }
}
