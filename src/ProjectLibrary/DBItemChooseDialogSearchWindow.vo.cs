/*
 * Serves as the search tab of the item chooser. Search reads the text field, builds an SQL query
 * through SearchManager from the query text, attributes, order attribute and parameters that a
 * subclass supplies, and passes the query to Refresh. Refresh turns each row into an item through
 * oItemFactory and fills the list window. Search shows the wait cursor, and Refresh restores the
 * normal cursor on both of its paths.
 */
using System;
using XSharp;


#pragma warning disable 436 // Type conflicts with imported type
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 162 // unreachable code
#pragma warning disable 219 // variable assigned but not used
#pragma warning disable 414 // private property assigned but not used
using Torvoza.Galtenix.Classes;
using VOWin32APILibrary;
using Library_XSharp;
using VO;

/// <summary>
/// The DBItemChooseDialogSearchWindow class.
/// </summary>
public class DBItemChooseDialogSearchWindow : DialogWindow
{
    protected Torvoza.Galtenix.Classes.Project oProject;
	protected DBItemChooseDialog oChooseDialog;
	public DBItemChooseDialogSearchListWindow oListWin;
	protected SingleLineEdit oSearchSLE;
	protected SearchManager oSearchManager;
	#region Definitions for Search
	protected string cSearchString;
	protected __Array aSearchParams;
	protected __Array aSearchAttr;
	protected string cSearchOrderAttr;
	protected Torvoza.Galtenix.Classes.LevelItemFactory oItemFactory;
	#endregion

	/// <summary>
	/// The search tab of the item chooser: a search field with its button over the list of found
	/// items, whose opened item goes to the chooser (oOwner). The subclass gives the query, the
	/// searched attributes, the item factory and the list's columns.
	/// </summary>
	public DBItemChooseDialogSearchWindow(__Usual oOwner, __Usual oProject)
		: base(__Usual.ToObject(oOwner))
	{
		this.oProject = (Torvoza.Galtenix.Classes.Project)__Usual.ToObject(oProject);
		// Null when the owner is not a DBItemChooseDialog.
		oChooseDialog = __Usual.ToObject(oOwner) as DBItemChooseDialog;
		oSearchManager = new SearchManager();
		aSearchParams = new __Array();
		oSearchSLE = new SingleLineEdit(this, 100, new Point(10, 10), new Dimension(330, 22));
		PushButton oSearchPB = new PushButton(this, 101, new Point(350, 10), new Dimension(90, 22), Languages.Language.GetLang("LANG_SEARCH"));
		oSearchPB.HyperLabel = new HyperLabel(new __Symbol("Search"), Languages.Language.GetLang("LANG_SEARCH"));
		oListWin = new DBItemChooseDialogSearchListWindow(this, this.oProject);
		oListWin.Origin = new Point(10, 40);
		oListWin.Size = new Dimension(430, 380);
	}
    #region Properties

	public DBItemChooseDialogSearchListWindow ListWindow 
	{
		get
		{
			return oListWin;
		}
	}

	#endregion
	#region Methods Helper
	public virtual void Add(DBRecord oItem)
	{
		// The dialog ignores items that are not wrappers; focus then returns to the search field
		// for the next search.
		oChooseDialog.Add((LevelItem)(object)oItem);
		oSearchSLE.SetFocus();
	}

    #endregion

    #region Actions

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void Search(params __Usual[] a)
	{
		string cSearchValue="";
		cSearchValue=(string)oSearchSLE.CurrentText;
		// Empty text does nothing, so the earlier results stay in the list.
		if (XSharp.RT.Functions.Empty((__Usual)cSearchValue))
		{
			return;
		}
		Library_XSharp.Functions.ShowWaitCursor();
		// AClone hands GetSearch a copy, so the stored aSearchParams are not the array passed in.
		SQLQuery oQuery=oSearchManager.GetSearch(this.cSearchString,
							0,
							this.aSearchAttr,
							cSearchValue,
							this.cSearchOrderAttr,
							oProject,
							this,
							XSharp.RT.Functions.AClone(this.aSearchParams));
		Refresh(oQuery);
	}

	public virtual void Refresh(SQLQuery oQuery)
	{
		DBItem oItem;
		__Array aItems=new __Array();
		// Without a query or rows, the list is only emptied and focus goes back to the search
		// field.
		if (oQuery==null || oQuery.RowCount==0)
		{
			oListWin.ListView.DeleteAll();
			oSearchSLE.SetFocus();
			Library_XSharp.Functions.ShowNormalCursor();
			return;
		}
		// Tabelle löschen
		oListWin.ListView.DeleteAll();
		// One item per row, built by the factory, until EOF; Skip(1) moves to the next row.
		while (!(oQuery.EOF))
		{
			oItem=oItemFactory.Create(oQuery,oProject);
			XSharp.RT.Functions.AAdd(aItems,new __Usual(oItem));
			oQuery.Skip(1);
		}
		oListWin.Items=aItems;
		oListWin.RefreshListView();
		// Nach Populieren der Tabelle in diese springen (für Pfeiltaste)
		oListWin.SetFocus();
		Library_XSharp.Functions.DialogWindow_RemoveDefaultPB(this);
		Library_XSharp.Functions.ShowNormalCursor();
	}

    #endregion

}
#pragma warning restore 436
#pragma warning restore 108
#pragma warning restore 162
#pragma warning restore 219
#pragma warning restore 414
