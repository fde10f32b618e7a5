using XSharp;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// The short form of AllAttribInfo for a plain column of the item's own table: no extra
	/// symbol, parameter, join or value options; exported as a plain value.
	/// </summary>
	public class AllAttribInfoBasic : AllAttribInfo
	{
		public AllAttribInfoBasic(string cName, int nIncludeOption, __Symbol symVarAccess, int nWidth, string cFormatType, string cSelect, string cSelectAs, int nPermissionGroup)
			: base(cName, nPermissionGroup, nIncludeOption, symVarAccess, 0, default(__Symbol), __Usual._NIL, nWidth, cFormatType, cSelect, cSelectAs, "", false, new __Array(), null, 3)
		{
		}
	}
}
