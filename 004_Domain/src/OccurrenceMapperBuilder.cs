using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain
{
	/// <summary>
	/// Reads occurrences through the occurrence mapper.
	/// </summary>
	public class OccurrenceMapperBuilder : DbItemBuilder<Occurrence>
	{
		public OccurrenceMapperBuilder(IDbItemMapper<Occurrence> mapper, ISqlExecuter executer)
			: base(mapper, executer)
		{
		}
	}
}
