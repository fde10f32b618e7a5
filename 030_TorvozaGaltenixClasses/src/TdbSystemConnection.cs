using XSharp;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Link between two systems, stored in tdb_system_relation.
	/// </summary>
	public class TdbSystemConnection:TdbConnection
	{
		public override bool Save()
		{
			return this._Save("tdb_system_relation","system","system");
		}

		/// <summary>
		/// Always returns false, so a link of this type cannot be loaded from a query row.
		/// </summary>
		public override bool Load(SQLQuery oQuery)
		{
			return false;
		}
	}
}
