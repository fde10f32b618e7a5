using Infrastructure;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps rooms; the level column holds the room level (room_function_structure) id.</summary>
    public class RoomMapper : DbItemMapper<Room>
    {
        public RoomMapper()
            : base(new RoomMapperBuilder())
        {
        }

        private sealed class RoomMapperBuilder : DbItemMapperBuilderBase<Room>
        {
            public RoomMapperBuilder()
                : base("room")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("level").BindTo(x => x.LevelId);
                SelectAttribute("project_id", alias => $"COALESCE((SELECT rfs.project_id FROM room_function_structure rfs WHERE rfs.id = {alias}.level), {alias}.room_project_id)")
                    .BindTo(x => x.ProjectId).WithPersister(new ProjectOfRoomWithoutLevel());
                Value("room_func_no").BindTo(x => x.RoomFunctionNumber).WithLabelConstant("LANG_ROOM_FUNCTION_NUMBER");
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("description").BindTo(x => x.Description).WithLabelConstant("LANG_DESCRIPTION");
                Value("rfp_type").BindTo(x => x.RdsType).WithAttributeType(AttributeDataType.Int);
                Value("rfp_standard_room").BindTo(x => x.RdsTemplateId);
                Value("deleted").BindTo(x => x.Deleted);
                Value("actual_sqm").BindTo(x => x.DesignedArea);
                // The perimeter and height the built-in Bimplus room configuration sends (014).
                Value("treatment_circumference").WithAttributeType(AttributeDataType.Decimal).WithLabelConstant("LANG_CIRCUMFERENCE");
                Value("treatment_height").WithAttributeType(AttributeDataType.Decimal).WithLabelConstant("LANG_TREATMENT_HEIGHT");
                SelectAttribute("in_room_program", alias => $"({alias}.programmed_sqm IS NOT NULL)").BindTo(x => x.InRoomProgram);
                SelectAttribute("equipment_lists", alias => $"(SELECT string_agg(ret.equipment_list_type_id || ':' || ret.type, ',') FROM room_equipment_type ret WHERE ret.room_id = {alias}.id)")
                    .BindTo(x => x.EquipmentLists);
                // The room's group (zone) of each room group type.
                ExtraRelatedItems<RoomGroup>("zone_room_map", "room", "zone_type", "zone");
            }
        }

        /// <summary>A room without a level (made by the Bimplus sync) keeps its project in room_project_id.</summary>
        private sealed class ProjectOfRoomWithoutLevel : ICustomPersistenceAttributeDefinition
        {
            public bool PersistValue(DbParametricItem forItem, object value, ISqlExecuter executer)
                => executer.ExecuteNonQuery("UPDATE room SET room_project_id = :project WHERE id = :id AND level IS NULL",
                    new ParamDictionary { { "project", value }, { "id", ((Room)forItem).Id } });
        }
    }
}
