using XSharp;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Link from a system to a component, stored in tdb_component_system_relation.
	/// </summary>
	public class TdbComponentSystemConnection:TdbConnection
	{
		public override bool Save()
		{
			return this._Save("tdb_component_system_relation","system","component");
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
