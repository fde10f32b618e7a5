/*
 * Lets the user pick database items of a project from a tab control that holds a choose tab (tree)
 * and a search tab. The choose and search tab windows are kept in protected fields that this class
 * reads but does not create. Whether oChosenList exists decides the mode. Without it, one item is
 * picked through Add or OK, its DBItem goes into aItems and the dialog ends with 1. With it, items
 * are gathered in the list through the add and remove buttons, and OK copies the DBItem of every
 * listed wrapper into aItems. Callers read ChoosenItem or ChoosenItems once the dialog has ended.
 */
using Library;
using System;
using XSharp;


#pragma warning disable 436 // Type conflicts with imported type
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 162 // unreachable code
#pragma warning disable 219 // variable assigned but not used
#pragma warning disable 414 // private property assigned but not used
#pragma warning disable 162 // Unreachable code
#pragma warning disable 219 // variable assigned but not used
#pragma warning disable 414 // private property assigned but not used
using Torvoza.Galtenix.Classes;
using VOWin32APILibrary;
using Library_XSharp;
using VO;

/// <summary>
/// The DBItemChooseDialog class.
/// </summary>
public abstract class DBItemChooseDialog : ResizableDialog
{
    protected Torvoza.Galtenix.Classes.Project oProject;
	/// <summary>
	/// Null in single mode; Add and OK test it to choose between closing at once and collecting in
	/// the list.
	/// </summary>
	protected FastSortListView oChosenList;
	protected MyTabControl oTabControl;
	protected DBItemChooseTreeWindow oTreeWindow;
	protected DBItemChooseDialogSearchWindow oSearchWindow;
	protected PushButton oOKButton;
	protected PushButton oCancelButton;
	protected PushButton oAddAllButton;
	protected PushButton oAddButton;
	protected PushButton oRemoveAllButton;
	protected PushButton oRemoveButton;
	/// <summary>
	/// Result array of DBItem values; OK replaces it with a new array, and Add replaces it in
	/// single mode.
	/// </summary>
	protected __Array aItems;
	/// <summary>
	/// Stays false unless a subclass sets it, so an item whose ID is already listed is skipped.
	/// </summary>
	protected bool lAllowAddingItemMoreThanOnce;

	/// <summary>
	/// The chooser's frame: the tab control that the subclass fills with its choose (tree) and
	/// search tabs, OK and Cancel; with lMultiple also the list of chosen items and the buttons that
	/// add and remove items (OK is enabled once the list holds an item).
	/// </summary>
	protected DBItemChooseDialog(Window oOwner, Torvoza.Galtenix.Classes.Project oProject, bool lMultiple)
		: base(oOwner, "IDD_DEFDLG", true)
	{
		this.oProject = oProject;
		aItems = new __Array();
		Caption = Languages.Language.GetLang("LANG_CHOOSE");
		// The multiple layout is 400 wider, which makes room for the add and remove buttons and
		// the chosen list, so OK and Cancel also move right by 400.
		Size = new Dimension(lMultiple ? 900 : 500, 520);
		oTabControl = new MyTabControl(this, 100, new Point(10, 45), new Dimension(470, 460));
		oOKButton = new PushButton(this, 101, new Point(lMultiple ? 710 : 310, 10), new Dimension(80, 24), Languages.Language.GetLang("LANG_OK"));
		// The HyperLabel name matches the method that handles the button, here OK; Cancel follows
		// the same pattern.
		oOKButton.HyperLabel = new HyperLabel(new __Symbol("OK"), Languages.Language.GetLang("LANG_OK"));
		oCancelButton = new PushButton(this, 102, new Point(lMultiple ? 800 : 400, 10), new Dimension(80, 24), Languages.Language.GetLang("LANG_CANCEL"));
		oCancelButton.HyperLabel = new HyperLabel(new __Symbol("Cancel"), Languages.Language.GetLang("LANG_CANCEL"));
		if (lMultiple)
		{
			oAddButton = ChooseButton(111, 85, ">", "AddSelectedItems");
			oAddAllButton = ChooseButton(112, 115, ">>", "AddAllItems");
			oRemoveButton = ChooseButton(113, 145, "<", "RemoveSelectedItems");
			oRemoveAllButton = ChooseButton(114, 175, "<<", "RemoveAllItems");
			oChosenList = new FastSortListView(this, 110, new Point(580, 45), new Dimension(300, 460), 0x0001 | 0x0008);
			oChosenList.AddColumn(new ListViewColumn(40, h._value));
			// OK stays off until an add method or Add puts a first item in the list.
			oOKButton.Disable();
		}
	}

	/// <summary>
	/// Places one add or remove button in the column at x=500, between the tabs and the chosen
	/// list. For example, (111, 85, "&gt;", "AddSelectedItems") gives a "&gt;" button at y=85 that
	/// runs AddSelectedItems.
	/// </summary>
	private PushButton ChooseButton(int nId, int nY, string cText, string cMethod)
	{
		PushButton oButton = new PushButton(this, nId, new Point(500, nY), new Dimension(60, 24), cText);
		oButton.HyperLabel = new HyperLabel(new __Symbol(cMethod), cText);
		return oButton;
	}
    #region Properties
 
    public virtual Torvoza.Galtenix.Classes.DBItem ChoosenItem 
	{
		get
		{
			// Yields an item only when exactly one was chosen; with zero or with two or more the
			// result is null, so callers in multiple mode read ChoosenItems instead.
			if (XSharp.RT.Functions.ALen(aItems)==1)
			{
				return (Torvoza.Galtenix.Classes.DBItem)__Usual.ToObject(aItems[0]);
			}
			return null;
		}
	}

	public virtual __Array ChoosenItems 
	{
		get
		{
			// Returns the field itself; because OK assigns a new array, a reference taken before
			// OK keeps the old content.
			return aItems;
		}
	}

    #endregion

    #region Events

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oControlNotifyEvent" })]
	public override __Usual TabSelectionChanging(params __Usual[] a)
	{
		__Usual oControlNotifyEvent = a!=null && a.Length>0?a[0]:__Usual._NIL;
	    // The Add All button exists only in multiple mode, so single mode skips this step.
	    if (oAddAllButton!=null)
		{
			if ((__Symbol)oTabControl.SelectedTab==h._search)
			{
				oAddAllButton.Disable();
			}
			else
			{
				oAddAllButton.Enable();
			}
		}
		return base.TabSelectionChanging(oControlNotifyEvent);
	}

    #endregion

    #region Actions

	public virtual void Add(LevelItem oLevelItem)
	{
		if (!(XSharp.RT.Functions.IsInstanceOfUsual(new __Usual(oLevelItem),(string)h._levelitemdbitemwrapper)))
		{
			return;
		}
		LevelItemDBItemWrapper oLevelItemWrapper;
		// Single mode: the chosen item is the result, so the dialog closes right away with 1.
		if (oChosenList==null)
		{
			// The instance test above ensures that this cast gets a wrapper.
			oLevelItemWrapper=(LevelItemDBItemWrapper)(object)oLevelItem;
        	this.aItems=new __Array(new __Usual[] { new __Usual(oLevelItemWrapper.DBItem) });
            // Wählen und schließen
	    	this.EndDialog(1);
	    	return;
	    }
	    
	    // Nur einmaliges Hinzufügen erwünscht?
		if (!lAllowAddingItemMoreThanOnce)
		{
			// Prüfen ob Item bereits in Liste enthalten
			int nCount;
			// List rows are counted from 1 to ItemCount.
			for (nCount=1; nCount<=oChosenList.ItemCount; nCount++)
			{
				oLevelItemWrapper=(LevelItemDBItemWrapper)__Usual.ToObject(((ListViewItem)__Usual.ToObject(oChosenList.GetItemAttributes(nCount))).GetValue(h._value));
				if (oLevelItemWrapper.ID==oLevelItem.ID)
				{
					return;
				}
			}
		}
		
		// Hinzufügen damit sich kein Item mehrfach in der Liste befindet
		ListViewItem oItem=new ListViewItem();
		// The wrapper itself is stored as the row's value, so OK can later read its DBItem back
		// from the row.
		oItem.SetValue(new __Usual(oLevelItem),h._value);
		oItem.SetText(oLevelItem.Label,h._value);
		// Width -2 makes the list view size the column to fit the header and content after the
		// new label is added.
		oChosenList.AddItem(new __Usual(oItem));
		VOWin32APILibrary.Functions.ListView_SetColumnWidth(oChosenList.Handle(),0,-2);
		oOKButton.Enable();
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void Cancel(params __Usual[] a)
	{
		// Ends with 0 and leaves aItems as it was.
		this.EndDialog(0);
	}

                                  
	public virtual void AddAllItems()
	{
		// This local hides the field aItems, so adding never touches the dialog's result.
		__Array aItems = null;
		if ((__Symbol)oTabControl.SelectedTab==h._search)
		{
			// On the search tab, all found items are taken; on the choose tab, the tree's level
			// items are taken.
			aItems=oSearchWindow.ListWindow.Items;
		}
		else if ((__Symbol)oTabControl.SelectedTab==h._choose)
		{
			aItems=oTreeWindow.GetLevelItems();
		}
		if (XSharp.RT.Functions.ALen(aItems)==0)
		{
			return;
		}

		// Ausgewählte Items übertragen
		int nCount;
		int i;
		
		for (nCount=1; nCount<=XSharp.RT.Functions.ALen(aItems); nCount++)
		{
			// Zu übertragendes Item
			LevelItem oLevelItem=(LevelItem)__Usual.ToObject(aItems[nCount-1]);
			bool lIsInList=false;
			if (oLevelItem==null)
			{
				// lIsInList also marks entries to skip: null entries and entries that are not
				// wrappers are never added.
				lIsInList=true;
			}
			// Nur LevelItemWrapper Objekte sind im ListView erlaubt
			else if (!(XSharp.RT.Functions.IsInstanceOfUsual(new __Usual(oLevelItem),(string)h._levelitemdbitemwrapper)))
			{
				lIsInList=true;
			}
			// Nur einmaliges Hinzufügen erwünscht?
			else if (!lAllowAddingItemMoreThanOnce)
			{
				// Prüfen ob Item bereits in Liste enthalten
				for (i=1; i<=oChosenList.ItemCount; i++)
				{
					if (((LevelItem)__Usual.ToObject(((ListViewItem)__Usual.ToObject(oChosenList.GetItemAttributes(i))).GetValue(h._value)))
					.ID==oLevelItem.ID)
					{
						lIsInList=true;
						break;
					}
				}
			}
			if (!(lIsInList))
			{
				// Hinzufügen damit sich kein Item mehrfach in der Liste befindet
				ListViewItem oItem=new ListViewItem();
				oItem.SetValue(new __Usual(oLevelItem),h._value);
				oItem.SetText(oLevelItem.Label,h._value);
				oChosenList.AddItem(new __Usual(oItem));
			}
		}
		// OK is enabled only after this pass, so a pass that added nothing leaves it as it was.
		if (oChosenList.ItemCount>0)
		{
			oOKButton.Enable();
		}


	}


      
	public virtual void AddSelectedItems()
	{
		__Array aItems = null;
		if ((__Symbol)oTabControl.SelectedTab==h._search)
		{
			// The search tab gives its selected records, and the choose tab gives a one-element
			// array holding the tree's selected value.
			aItems=oSearchWindow.ListWindow.GetSelectedDBRecords();
		}
		else if ((__Symbol)oTabControl.SelectedTab==h._choose)
		{
			aItems=new __Array(new __Usual[] { oTreeWindow.GetSelectedValue() });
		}

		if (XSharp.RT.Functions.ALen(aItems)==0)
		{
			return;
		}

		// Ausgewählte Items übertragen
		
		for (int nCount=1; nCount<=(int)XSharp.RT.Functions.ALen(aItems); nCount++)
		{
			// Zu übertragendes Item
			LevelItem oLevelItem=(LevelItem)__Usual.ToObject(aItems[nCount-1]);
			bool lIsInList=false;
			if (oLevelItem==null)
			{
				lIsInList=true;
			}
			// Nur LevelItemWrapper Objekte sind im ListView erlaubt
			else if (!(XSharp.RT.Functions.IsInstanceOfUsual(new __Usual(oLevelItem),(string)h._levelitemdbitemwrapper)))
			{
				lIsInList=true;
			}
			// Nur einmaliges Hinzufügen erwünscht?
			else if (!lAllowAddingItemMoreThanOnce)
			{
				// Prüfen ob Item bereits in Liste enthalten
				int i;
				for (i=1; i<=oChosenList.ItemCount; i++)
				{
					if (((LevelItem)__Usual.ToObject(((ListViewItem)__Usual.ToObject(oChosenList.GetItemAttributes(i))).GetValue(h._value)))
					.ID==oLevelItem.ID)
					{
						lIsInList=true;
						break;
					}
				}
			}
			if (!(lIsInList))
			{
				// Hinzufügen damit sich kein Item mehrfach in der Liste befindet
				ListViewItem oItem=new ListViewItem();
				oItem.SetValue(new __Usual(oLevelItem),h._value);
				oItem.SetText(oLevelItem.Label,h._value);
				oChosenList.AddItem(new __Usual(oItem));
			}
		}

		if (oChosenList.ItemCount>0)
		{
			oOKButton.Enable();
		}
	}


      
	public virtual void RemoveAllItems()
	{
		
		// OK turns off again once nothing is left to choose.
		oChosenList.DeleteAll();
		if (oChosenList.ItemCount==0)
		{
			oOKButton.Disable();
		}

	}

      
	public virtual void RemoveSelectedItems()
	{
		// The selected rows come back as ListViewItem objects; each one's ItemIndex is used to
		// delete it.
		__Array aItems=(__Array)__Usual.ToObject(oChosenList.GetAllSelectedItems());
		if (XSharp.RT.Functions.ALen(aItems)==0)
		{
			return;
		}
		int nCount;
		// Goes from the last selected entry to the first; deleting rows from the end leaves the
		// positions of the rows before them unchanged.
		for (nCount=(int)XSharp.RT.Functions.ALen(aItems); nCount>=1; nCount--)
		{
			// Zu entfernendes Item
			ListViewItem oItem=(ListViewItem)__Usual.ToObject(aItems[nCount-1]);
			if (oItem!=null)
			{
				oChosenList.DeleteItem(oItem.ItemIndex);
			}
		}

		if (oChosenList.ItemCount==0)
		{
			oOKButton.Disable();
		}
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override __Usual ListViewMouseButtonDoubleClick(params __Usual[] a)
	{
		// A double click removes the selected chosen item through Remove.
		Remove();
		return __Usual._NIL;
	}
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
	public override __Usual MenuCommand(params __Usual[] a)
	{
		__Usual oEvent=a!=null && a.Length>0?a[0]:__Usual._NIL;
		// The base class handles the event first; only the command with item ID 1256 additionally
		// toggles the tab through SwitchTab.
		base.MenuCommand(oEvent);
		if (XSharp.RT.Functions.IVarGet(__Usual.ToObject(oEvent),"ItemId")==1256)
		{
			SwitchTab();
        }
		return __Usual._NIL;

	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void OK(params __Usual[] a)
	{
		// Starts a fresh result, so an error below leaves aItems empty and the dialog open.
		aItems=new __Array();
		if (oChosenList==null)
		{
			// Single mode: the selection on the current tab must be a wrapper. Otherwise an error
			// box is shown over the owner and the method returns without closing.
			if ((__Symbol)oTabControl.SelectedTab==h._search)
			{
				DBItemChooseDialogSearchListWindow oListWin=oSearchWindow.ListWindow;
				if (XSharp.RT.Functions.IsInstanceOfUsual(new __Usual(oListWin.GetSelectedDBRecord()),(string)h._levelitemdbitemwrapper))
				{
					LevelItemDBItemWrapper oLevelItemWrapper=(LevelItemDBItemWrapper)(object)oListWin.GetSelectedDBRecord();
        				XSharp.RT.Functions.AAdd(aItems,new __Usual(oLevelItemWrapper.DBItem));
				}
				else
				{
					Library_XSharp.Functions.ErrorMsgBox(Languages.Language.GetLang("LANG_ERROR"),
	Languages.Language.GetLang("LANG_SELECTED_ITEM_IS_INVALID"),
	(Window)__Usual.ToObject(this.Owner));
					return;
				}
			}
			else if ((__Symbol)oTabControl.SelectedTab==h._choose)
			{
				TreeViewItem oLevelItem=oTreeWindow.GetSelectedItem();
				if (oLevelItem!=null
				&& XSharp.RT.Functions.IsInstanceOfUsual(oLevelItem.Value,(string)h._levelitemdbitemwrapper))
				{
					LevelItemDBItemWrapper oLevelItemWrapper=(LevelItemDBItemWrapper)__Usual.ToObject(oLevelItem.Value);
        				XSharp.RT.Functions.AAdd(aItems,new __Usual(oLevelItemWrapper.DBItem));
				}
				else
				{
					Library_XSharp.Functions.ErrorMsgBox(Languages.Language.GetLang("LANG_ERROR"),
	Languages.Language.GetLang("LANG_SELECTED_ITEM_IS_INVALID"),
	(Window)__Usual.ToObject(this.Owner));
					return;
				}
			}
		}

		else
		{
			// Ausgewählte Items an Array anhängen
			int nCount;
			// Multiple mode: the result follows the list order, one DBItem per row.
			for (nCount=1; nCount<=oChosenList.ItemCount; nCount++)
			{
				ListViewItem oItem=(ListViewItem)__Usual.ToObject(oChosenList.GetItemAttributes(nCount));
				
				LevelItemDBItemWrapper oLevelItemWrapper=(LevelItemDBItemWrapper)__Usual.ToObject(oItem.GetValue(h._value));
        		XSharp.RT.Functions.AAdd(aItems,new __Usual(oLevelItemWrapper.DBItem));
			}
		}

		// Fenster beenden
		this.EndDialog(1);
		return;
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { "oListView" })]
	public virtual __Usual OnReturnKeyDown(params __Usual[] a)
	{
		__Usual oListView=a!=null && a.Length>0?a[0]:__Usual._NIL;
		// The Return key in the list removes the selected chosen item, like a double click; the
		// list view argument is not used.
		Remove();
		return __Usual._NIL;
	}
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void Remove(params __Usual[] a)
	{
		ListViewItem oCurrentItem=(ListViewItem)__Usual.ToObject(oChosenList.GetSelectedItem());
		if (oCurrentItem!=null)
		{
			oChosenList.DeleteItem(oCurrentItem.ItemIndex);
		}
		// OK is turned off when the last item is gone, matching the other remove methods.
		if (oChosenList.ItemCount==0)
		{
			oOKButton.Disable();
		}
		return;
	}
    [XSharp.Internal.ClipperCallingConvention(new string[] { "k" })]
	public override __Usual Show(params __Usual[] a)
	{
		__Usual k=a!=null && a.Length>0?a[0]:__Usual._NIL;
		if (oCancelButton!=null)
		{
			// Cancel gets focus first, then the selected tab page takes it when there is one.
			oCancelButton.SetFocus();
		}
		if (oTabControl!=null && !(XSharp.RT.Functions.Empty(oTabControl.SelectedTabPage)))
		{
			XSharp.RT.Functions.Send(oTabControl.SelectedTabPage,"SetFocus");
		}
		base.Show(k);
		return __Usual._NIL;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
	public virtual __Usual SwitchTab(params __Usual[] a)
	{
		__Usual oEvent=a!=null && a.Length>0?a[0]:__Usual._NIL;

		// Toggles between the choose tab (index 0) and the search tab (index 1). " (F3)" goes on
		// the caption of the tab that is not selected, the one the next switch leads to. For
		// example, leaving search makes the captions "choose" and "search (F3)".
		if ((__Symbol)oTabControl.SelectedTab==h._search)
		{
			oTabControl.ChangeTabCaption(Languages.Language.GetLang("LANG_CHOOSE"),0);
			oTabControl.ChangeTabCaption(Languages.Language.GetLang("LANG_SEARCH")+" (F3)",1);
			oTabControl.SelectTab(h._choose);
			if (oAddAllButton!=null)
			{
				// Add All is turned off when switching to the choose tab and on when switching to
				// the search tab.
				oAddAllButton.Disable();
			}
		}

		else
		{
			oTabControl.ChangeTabCaption(Languages.Language.GetLang("LANG_CHOOSE")+" (F3)",0);
			oTabControl.ChangeTabCaption(Languages.Language.GetLang("LANG_SEARCH"),1);
			oTabControl.SelectTab(h._search);
			if (oAddAllButton!=null)
			{
				oAddAllButton.Enable();
			}
		}

		// Focus moves into the newly selected page.
		XSharp.RT.Functions.Send(oTabControl.SelectedTabPage,"SetFocus");
		return __Usual._NIL;
	}
    #endregion

}
#pragma warning restore 436
#pragma warning restore 108
#pragma warning restore 162
#pragma warning restore 219
#pragma warning restore 414
#pragma warning restore 162
#pragma warning restore 219
#pragma warning restore 414
