/*
 * Gives the file map builder the system file tables, keyed and ordered by system_id.
 */
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain
{
	public class SystemFileMapMapperBuilder : FileMapMapperBuilder<SystemFileMap>
	{
		public SystemFileMapMapperBuilder(IDbItemMapper<SystemFileMap> mapper, ISqlExecuter executer)
			: base(mapper, executer, "system_file_relations", "system_file", "system_file_classification_map", "system_file_map", "system_id")
		{
		}
	}
}
