using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the names of the room function structure's depths.</summary>
    public class RoomFunctionStructureNameMapper : DbItemMapper<RoomFunctionStructureName>
    {
        public RoomFunctionStructureNameMapper()
            : base(new RoomFunctionStructureNameMapperBuilder())
        {
        }

        private sealed class RoomFunctionStructureNameMapperBuilder : DbItemMapperBuilderBase<RoomFunctionStructureName>
        {
            public RoomFunctionStructureNameMapperBuilder()
                : base("room_function_structure_name")
            {
            }

            public override void Build()
            {
                Value("no").BindTo(x => x.Position).WithAttributeType(new AttributeType(AttributeStorageType.Int, AttributeDataType.Id));
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
            }
        }
    }
}
