/*
 * A role-based relation between two components. It is saved through the base _Save into
 * tdb_component_relation, using the related_component and relating_component columns. Load always
 * returns false. The array constructor needs related, relating, role and project, in that order.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class TdbComponentConnection:TdbConnection
	{
		public TdbComponentConnection(__Usual oRelated, __Usual oRelating, __Usual cRole, __Usual oProject)
			: base((DBItem)__Usual.ToObject(oRelated), (DBItem)__Usual.ToObject(oRelating), Library_XSharp.Functions.FromDBToString(cRole), (Project)__Usual.ToObject(oProject))
		{
		}

		public TdbComponentConnection(__Usual[] args) : this(args[0], args[1], args[2], args[3])
		{
		}

		public override bool Save()
		{
			return this._Save("tdb_component_relation","component","component");
		}

		public override bool Load(SQLQuery oQuery)
		{
			return false;
		}
	}
}
