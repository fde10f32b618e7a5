/*
 * A database item whose Load always returns false and whose Save writes nothing and returns true.
 */
#pragma warning disable 1591
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class VulcanSystem : DBItem
	{
		public VulcanSystem(int nId, Project oProject) : base(nId, oProject)
		{
		}

		public override bool Load(SQLQuery oQuery)
		{
			return false;
		}

		public override bool Save()
		{
			return true;
		}
	}
}
