/*
 * The supplier form used as a modeless tab page, built with no supplier so that the tab window
 * does the loading. When the page gets focus it passes focus on to the name field.
 */
#pragma warning disable 1591
using XSharp;
using XSharp.Internal;

using VO;
using Domain = Domain.DynGui;

using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

using Functions = XSharp.RT.Functions;

public class SupplierDetailWindow : SimpleSupplierDialog
{
	/// <summary>SupplierDetailWindow(oOwner, oProject): the supplier form as a (modeless) tab page.</summary>
	public SupplierDetailWindow(object oOwner, Project oProject) : base(oOwner, oProject, null, false)
	{
	}

	[ClipperCallingConvention(new string[] { "oFCE" })]
		public override __Usual FocusChange(params __Usual[] _p) {
		var oFCE = (_p != null ? _p.Length : 0) > 0 ? _p[0] : __Usual._NIL;
		// Only gaining focus moves it to the name field; losing focus does nothing.
		if ((bool) Functions.IVarGet(__Usual.ToObject(oFCE), "GotFocus"))
		{
			oFirstControl.SetFocus();
		}
		return __Usual._NIL;
		
	}
}
