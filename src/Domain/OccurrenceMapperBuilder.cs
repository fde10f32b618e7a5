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

		/// <summary>
		/// Reads the occurrences of the open project; a project's occurrences are those of its
		/// database (no table keys occurrences by project).
		/// </summary>
		public OccurrenceMapperBuilder(IDbItemMapper<Occurrence> mapper, ISqlExecuter executer, IProject project)
			: this(mapper, executer)
		{
		}
	}
}
