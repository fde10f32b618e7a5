using XSharp;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Link between two components, stored in tdb_component_relation; both columns end in
	/// "component".
	/// </summary>
	public class TdbComponentConnection:TdbConnection
	{
		public override bool Save()
		{
			return this._Save("tdb_component_relation","component","component");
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
