using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain
{
	/// <summary>
	/// Reads technical systems through the system mapper.
	/// </summary>
	public class SystemMapperBuilder : DbItemBuilder<System>
	{
		public SystemMapperBuilder(IDbItemMapper<System> mapper, ISqlExecuter executer)
			: base(mapper, executer)
		{
		}
	}
}
