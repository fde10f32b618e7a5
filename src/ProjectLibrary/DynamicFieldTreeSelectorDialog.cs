/*
 * Modal dialog for picking one field from a field tree. Each tree selection change keeps
 * oSelectedFieldCache and the OK button in step: a FieldCache item stores the field and enables
 * OK, and anything else clears it and disables OK. OK closes with 1 and keeps the choice. Cancel
 * clears it first and closes with 0, so SelectedFieldCache is null after a cancel.
 */
#pragma warning disable 1591
using XSharp;
using Library_XSharp;
using XSharp.Internal;
using System.Windows.Forms;
using VO;
using System.Runtime.InteropServices;
using Domain.DynGui;

using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

using Functions = XSharp.RT.Functions;

public class DynamicFieldTreeSelectorDialog : ResizableDialog
{
	protected internal FieldTreeWindow oFieldTreeWindow;
	protected internal Domain.DynGui.FieldCache oSelectedFieldCache;
	protected internal OKCancelButtonDrawer oButtonDrawer;
	public virtual Domain.DynGui.FieldCache SelectedFieldCache
	{
		get
		{
			return oSelectedFieldCache;
		}
	}
	[ClipperCallingConvention(new string[] { })]
		public virtual void Cancel(params __Usual[] _) {
		// Cleared before closing so a caller cannot read a field the user backed out of.
		oSelectedFieldCache = null;
		this.EndDialog(0);
	}
	[ClipperCallingConvention(new string[] { })]
		public virtual void ChooseField1(params __Usual[] _) {
		// Confirms only when a field is chosen; otherwise ChooseField1 does nothing.
		if(!Functions.Empty(oSelectedFieldCache))
		{
			this.OK( );
		}
	}
	[ClipperCallingConvention(new string[] { })]
		public virtual void OK(params __Usual[] _) {
		this.EndDialog(1);
	}
	[ClipperCallingConvention(new string[] { "oE" })]
		public override __Usual TreeViewSelectionChanged(params __Usual[] _p) {
		var oE = (_p != null ? _p.Length : 0) > 0 ? _p[0] : __Usual._NIL;
		base.TreeViewSelectionChanged(oE);
		TreeViewItem oTVI = oFieldTreeWindow.GetSelectedItem();
		
		// A FieldCache item is the only kind that can be chosen; tree nodes of any other kind
		// disable OK.
		if(!Functions.Empty((object)oTVI) && Functions.IsInstanceOfUsual(oTVI.Value, "FieldCache"))
		{
			oSelectedFieldCache = (Domain.DynGui.FieldCache) __Usual.ToObject(oTVI.Value);
			oButtonDrawer.EnableOKButton();
		}
		else
		{
			oSelectedFieldCache = null;
			oButtonDrawer.DisableOKButton();
		}
		
		return __Usual._NIL;
	}
}
