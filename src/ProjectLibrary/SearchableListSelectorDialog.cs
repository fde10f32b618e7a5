/*
 * List selector with a search box and a New button above the list. Every text change in the search
 * box runs Search, which seeks the typed text in the list and selects the match. Subclasses supply
 * New and symIdCol. Once New sets oNewItem, the id, name and values come from that new record
 * instead of the list selection.
 */
#pragma warning disable 1591
using XSharp;
using Library_XSharp;
using XSharp.Internal;
using System.Windows.Forms;
using VO;
using System.Runtime.InteropServices;
using Domain = Domain.DynGui;

using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

using Functions = XSharp.RT.Functions;

public class SearchableListSelectorDialog : ListSelectorDialog
{
	protected internal SearchSLE oSearchSLE;
	protected internal Project oProject;
	/// <summary>
	/// Set only by a subclass's New; when set, it takes precedence over whatever is selected in the
	/// list.
	/// </summary>
	protected internal DBRecord oNewItem;
	/// <summary>
	/// Column holding the row id; subclasses must set it before GetSelectedId or GetSelectedValues
	/// read it.
	/// </summary>
	protected internal __Symbol symIdCol;

	public SearchableListSelectorDialog()
	{
	}

	/// <summary>
	/// SearchableListSelectorDialog(oOwner, oProject): the list selector with the search box (its
	/// text changes call Search) and a New button (New) above the list.
	/// </summary>
	public SearchableListSelectorDialog(object oOwner, Project oProject) : base(oOwner, oProject)
	{
		this.oProject = oProject;
		// The search box has id -1 and the New button id 3; the button's HyperLabel is named New,
		// as the New method below is.
		oSearchSLE = new SearchSLE(this, -1, new Point(5, 8), new Dimension(200, 22));
		PushButton oNewButton = new PushButton(this, 3, new Point(215, 8), new Dimension(80, 24), Languages.Language.GetLang("LANG_NEW"));
		oNewButton.HyperLabel = new HyperLabel(new __Symbol("New"), Languages.Language.GetLang("LANG_NEW"));
	}
	
	[ClipperCallingConvention(new string[] { "oControlEvent" })]
		public override __Usual EditChange(params __Usual[] _p) {
		var oControlEvent = (_p != null ? _p.Length : 0) > 0 ? _p[0] : __Usual._NIL;
		// Only edits in the search box start a search; changes in other controls are ignored.
		if(Functions.IVarGet(__Usual.ToObject(oControlEvent), "Control") == new __Usual(oSearchSLE))
		{
			Search();
		}
		
		return __Usual._NIL;
	}
	
	public override void FillListView(SQLQuery oQuery)
	{
		// Rebuilds the columns before each fill, so columns a subclass sets after this base
		// constructor ran are in place.
		BuildListView();
		base.FillListView(oQuery);
	}
	
	[ClipperCallingConvention(new string[] { })]
		public virtual int GetSelectedId(params __Usual[] _) {
		
		if(!Functions.Empty((object) oNewItem))
			return oNewItem.ID;
		
		VO.ListViewItem oLVI = GetSelectedItem;
		
		if(!Functions.Empty((object) oLVI))
		{
			// The id column's text is converted with Val; with no new item and no selection the
			// result is 0.
			return (int) Functions.Val(oLVI.GetText(symIdCol));
		}
		
		return 0;
	}
	
	[ClipperCallingConvention(new string[] { })]
		public virtual string GetSelectedName(params __Usual[] _) {
		
		if(!Functions.Empty((object) oNewItem))
			return oNewItem.Name;
		
		VO.ListViewItem oLVI = GetSelectedItem;
		
		if(!Functions.Empty((object) oLVI))
		{
			return oLVI.GetText(new __Symbol("NAME"));
		}
		
		return "";
	}
	
	public override __Array GetSelectedValues(__Symbol sField)
	{
		
		if(!Functions.Empty((object) oNewItem))
		{
			// For a new item only the id column and NAME are answered from the record; any other
			// field falls through to the list selection.
			if(sField == symIdCol)
			{
				return new __Array(new __Usual[] {Functions.AsString(oNewItem.ID)});
			}
			else if(sField == new __Symbol("NAME"))
			{
				return new __Array(new __Usual[] {oNewItem.Name});
			}
		}
		
		return base.GetSelectedValues(sField);
	}
	
	[ClipperCallingConvention(new string[] { })]
		public virtual void New(params __Usual[] _) {
		Library_XSharp.Functions.DebugOutput("ERROR: must be overwritten");
	}
	
	[ClipperCallingConvention(new string[] { })]
		public virtual __Usual Search(params __Usual[] _) {
		
		VO.ListViewItem oLVI = (VO.ListViewItem) __Usual.ToObject(oListView.Seek(oSearchSLE.TextValue, 0, __Usual._NIL, true, true));
		// No match leaves the current selection unchanged; a match is selected, focused and
		// written back to the list view.
		if(!Functions.Empty((object) oLVI))
		{
			oLVI.Selected = true;
			oLVI.Focused = true;
			oListView.SetItemAttributes(oLVI);
		}
		
		return __Usual._NIL;
	}
}
