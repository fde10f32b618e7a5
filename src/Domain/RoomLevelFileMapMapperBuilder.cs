/*
 * Level file maps use the room_function_structure file tables and are keyed and ordered by
 * level_id.
 */
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain
{
	public class RoomLevelFileMapMapperBuilder : FileMapMapperBuilder<RoomLevelFileMap>
	{
		public RoomLevelFileMapMapperBuilder(IDbItemMapper<RoomLevelFileMap> mapper, ISqlExecuter executer)
			: base(mapper, executer, "room_function_structure_file_relations", "room_function_structure_file", "room_function_structure_file_classification_map", "room_function_structure_file_map", "level_id")
		{
		}
	}
}
