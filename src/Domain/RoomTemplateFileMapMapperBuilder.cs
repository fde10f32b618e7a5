/*
 * Room template file maps use the standard_room tables but are still keyed by room_id.
 */
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain
{
	public class RoomTemplateFileMapMapperBuilder : FileMapMapperBuilder<RoomTemplateFileMap>
	{
		public RoomTemplateFileMapMapperBuilder(IDbItemMapper<RoomTemplateFileMap> mapper, ISqlExecuter executer)
			: base(mapper, executer, "standard_room_file_relations", "standard_room_file", "standard_room_file_classification_map", "standard_room_file_map", "room_id")
		{
		}
	}
}
