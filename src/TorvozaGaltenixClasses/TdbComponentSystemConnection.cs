/*
 * A role-based relation where a system is the related item and a component is the relating item.
 * It is saved into tdb_component_system_relation through the base _Save. Load always returns
 * false. The array constructor needs four elements in that order.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class TdbComponentSystemConnection:TdbConnection
	{
		public TdbComponentSystemConnection(__Usual oRelated, __Usual oRelating, __Usual cRole, __Usual oProject)
			: base((DBItem)__Usual.ToObject(oRelated), (DBItem)__Usual.ToObject(oRelating), Library_XSharp.Functions.FromDBToString(cRole), (Project)__Usual.ToObject(oProject))
		{
		}

		public TdbComponentSystemConnection(__Usual[] args) : this(args[0], args[1], args[2], args[3])
		{
		}

		public override bool Save()
		{
			return this._Save("tdb_component_system_relation","system","component");
		}

		public override bool Load(SQLQuery oQuery)
		{
			return false;
		}
	}
}
