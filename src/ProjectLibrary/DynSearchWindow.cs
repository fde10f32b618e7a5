#pragma warning disable 1591
using XSharp;
using XSharp.Internal;
using System.Windows.Forms;
using VO;
using System.Runtime.InteropServices;

using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

using XSharp.RDD.Support;
using XSharp.RDD.Enums;
using Desktop;
using XSharp.Core;

/// <summary>
/// Search view with no fixed search fields; all rows come from fields picked in the tree.
/// </summary>
public class DynSearchWindow : AbstractSearchViewWindow
{
	/// <summary>
	/// A search builder hosted in a pane of DynSearchSplitWindow: its rows take the fields picked
	/// in the tree, and its saved filters are those of cSavedReportType.
	/// </summary>
	public DynSearchWindow(object oOwner, Project oProject, bool lModal, string cSavedReportType)
		: base(oOwner, oProject, lModal, cSavedReportType, true)
	{
	}

	[ClipperCallingConvention(new string[] { })]
		public override void BuildSearchFields(params __Usual[] _) {
		// Starts empty; rows are added later through LoadSearchAttribute.
		aSearchFields = new __Array(new __Usual[0]);
	}

	[ClipperCallingConvention(new string[] { "oRE" })]
		public override __Usual Resize(params __Usual[] _p) {
		var oRE = (_p != null ? _p.Length : 0) > 0 ? _p[0] : __Usual._NIL;
		// Calls the base handler only, so the base layout logic stays in effect.
		base.Resize(oRE);
		
		return __Usual._NIL;
	}
}
