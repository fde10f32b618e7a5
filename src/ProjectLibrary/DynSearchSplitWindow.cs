/*
 * Splits a window into a field tree on the left and a dynamic search builder on the right, and
 * turns each field picked in the tree into a search attribute for the builder. BuildSplitWin must
 * run after construction: it creates the search window, so SearchBuilderResult, which reads
 * straight through to it, only works after that call. UseAttributePrefix decides which attribute
 * class a later tree selection builds. Without that call the report attribute is used.
 */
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
using Functions = XSharp.RT.Functions;

public class DynSearchSplitWindow : FixedSplitWindow
{
	protected internal Project oProject;
	protected internal FieldTreeWindow oFieldTreeWindow;
	protected internal AbstractSearchViewWindow oSearchWindow;
	/// <summary>
	/// Table prefix handed to the Excel search attribute; only UseAttributePrefix sets it.
	/// </summary>
	protected internal string cTablePrefix;
	/// <summary>
	/// False until UseAttributePrefix is called, so by default tree selections build
	/// DynReportSearchAttribute.
	/// </summary>
	protected internal bool lUseAttributePrefix;

	public DynSearchSplitWindow(object oOwner, Project oProject)
		: base(oOwner, false, false)
	{
		this.oProject = oProject;
	}
	
	public virtual SearchViewWindowResult SearchBuilderResult
	{
		get
		{
			return oSearchWindow.SearchBuilderResult;
		}
	}
	
	public virtual void BuildSplitWin(FieldTreeWindow oTreeWin, string cSavedReportType)
	{
		// Two panes: pane 1 holds the field tree and pane 2 the search window.
		this.Layout = new Dimension(2, 1);
		
		oFieldTreeWindow = oTreeWin;
		// Turns on selection notices from the tree; TreeViewSelectionChanged below reacts to them.
		oFieldTreeWindow.NotifySelectionChanged = true;
		
		this.SetPaneClient(oFieldTreeWindow, 1);
		this.oSearchWindow = new DynSearchWindow(this, oProject, false, cSavedReportType);
		oSearchWindow.OwnerAlignment = 10;
		this.SetPaneClient(oSearchWindow, 2);
		// The tree pane is a fixed 400 wide and takes this window's canvas height.
		this.SetPaneSize(new Dimension(400, Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Height")), 1);
		// The search pane takes the rest of the owner's canvas width, e.g. an owner 1000 wide
		// leaves 600.
		this.SetPaneSize(new Dimension(Functions.IVarGet(__Usual.ToObject(Functions.IVarGet(__Usual.ToObject(this.Owner), "CanvasArea")), "Width") - 400, Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Height")), 2);
	}
	
	[ClipperCallingConvention(new string[] { })]
		public virtual void ChooseField1(params __Usual[] _) {
		
	}
	
	[ClipperCallingConvention(new string[] { "oE" })]
		public override __Usual TreeViewSelectionChanged(params __Usual[] _p) {
		// An absent argument is read as NIL, as in every Clipper-convention method here.
		var oE = (_p != null ? _p.Length : 0) > 0 ? _p[0] : __Usual._NIL;
		base.TreeViewSelectionChanged(oE);
		TreeViewItem oTVI = oFieldTreeWindow.GetSelectedItem();
		
		// Only a selected item whose Value is a FieldCache adds an attribute; an empty selection
		// or any other node is ignored.
		if(!Functions.Empty((object)oTVI) && Functions.IsInstanceOfUsual(oTVI.Value, "FieldCache"))
		{
			DynamicFieldSearchAttribute odfsa;
			
			// With the prefix on, the Excel attribute carries cTablePrefix; otherwise the report
			// attribute is built without it.
			if(lUseAttributePrefix)
				odfsa = new DynExcelSearchAttribute(oProject, "", cTablePrefix);
			else
				odfsa = new DynReportSearchAttribute(oProject, "");
			
			odfsa.FieldCache = (Domain.DynGui.FieldCache) __Usual.ToObject(oTVI.Value);
			// Hands the new attribute to the search window together with its current
			// NumberOfSelectionRows.
			oSearchWindow.LoadSearchAttribute(odfsa, oSearchWindow.NumberOfSelectionRows, true);
		}
		
		return __Usual._NIL;
	}
	
	public virtual void UseAttributePrefix(bool lUse, string cTablePrefix)
	{
		this.lUseAttributePrefix = lUse;
		this.cTablePrefix = cTablePrefix;
	}
}
