/*
 * Builds and drives a tabbed dialog whose tabs come from a window cache's flags, each shown by a
 * DynamicFlagWindow, plus any custom pages appended beforehand. DrawTabs must run first: it
 * creates the optional button pane, the tab control, the page list and the map from flag number to
 * tab symbol that the other methods use. Pages draw their controls lazily on the first switch to
 * them. Load and Save pass a FieldDataManager through every page in tab order. Notify handles tab
 * changes and help text itself and forwards other events to the owner.
 */
using Library_XSharp;
using System;
using System.Collections.Generic;
using System.Linq;

using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.ProjectLibrary;

using Domain.DynGui;
using Infrastructure.DynGUI;
using static XSharp.RT.Functions;


public class DynamicTabDialog : OfficeExportDynDataDialog
{
	/// <summary>DynamicTabDialog(oOwner, oProject): the tab dialog of a dynamic form, one tab per flag.</summary>
	public DynamicTabDialog(object oOwner, Project oProject) : base(oOwner, oProject)
	{
		// Custom tabs are only read in DrawTabs, so AppendTab must be called before it.
		aFlags = new __Array();
		aCustomTabs = new __Array();
		lLoadAndSave = true;
	}

	private const int ButtonOwnerAlignment = 20608;
	private const int HelpIconOwnerAlignment = 4224;
	private const int HelpTextOwnerAlignment = 5248;
	private const int TabControlOwnerAlignment = 1408;
	private const int WS_VSCROLL = 0x00200000;
	private const int TCS_BUTTONS = 0x0100;
	private const int TCS_MULTILINE = 0x0200;
	private const int TCS_FIXEDWIDTH = 0x0400;
	private const uint COLOR_BTNFACE = 15;

	/// <summary>
	/// Pages in tab order: the entry at index i belongs to the tab whose symbol is the string of i
	/// + 1.
	/// </summary>
	protected __Array aFlags;
	/// <summary>
	/// Counts flag tabs and custom tabs together and bounds every loop over aFlags.
	/// </summary>
	protected uint _nNoFlags;

	protected bool lIsReadOnly;
	protected __Array aCustomTabs;
	protected bool lLoadAndSave;

	protected PushButton oCloseButton;
	protected SaveChangeListSplitButtonController oSaveButtonController;
	protected XPMultiLineEdit oHelpText;
	protected FixedIcon oHelpIcon;
	protected WindowCache oWindowCache;
	protected TabWindowDrawerProperties oTWDP;
	protected IDynamicCacheFilter oDynamicCacheFilter;
	private Dictionary<string, string> oFlagNumberToTabIndexMap;
	private bool lMarkElements;

	public virtual TabDialogPage CurrentFlag => (TabDialogPage)__Usual.ToObject(oTabControl.CurrentPage);
	public virtual __Array CurrentTabPageGUIelements => IsInstanceOfUsual(CurrentFlag, (string)h._dynamicflagwindow) ? ((DynamicFlagWindow)CurrentFlag).GUIElementCollection.GUIElements : new __Array();
	public virtual IDynamicCacheFilter DynamicCacheFilter { get { return oDynamicCacheFilter; } set { oDynamicCacheFilter = value; } }
	public virtual FieldDataManager FieldDataManager => oFieldDataManager;
	public virtual __Array Flags => aFlags;
	private string[] FlagNumbersInTabs => oFlagNumberToTabIndexMap.Keys.ToArray();
	public virtual bool LoadAndSave { set { lLoadAndSave = value; } }
	/// <summary>
	/// Switching marking off first strips the " *" marker from every flag tab, then passes the new
	/// value to each page.
	/// </summary>
	public virtual bool MarkElements
	{
		set
		{
			if (lMarkElements && !value)
			{
				foreach (string cTabIndex in FlagNumbersInTabs)
				{
					MarkTabAsMarked(cTabIndex, false);
				}
			}
			lMarkElements = value;
			for (int i = 0; i < _nNoFlags; i++)
			{
				((TabDialogPage)__Usual.ToObject(aFlags[i])).MarkElements = value;
			}
		}
	}

	public virtual bool SaveUsingChangeList => oSaveButtonController.SaveUsingChangeList;
	public virtual bool SaveUsingLogNote => oSaveButtonController.SaveUsingLogNote;
	public virtual MyTabControl TabControl => oTabControl;

	/// <summary>
	/// nIndex is 1-based, like the tab symbols. A page's controls are drawn on its first selection,
	/// with window updates locked during the drawing and unlocked by passing null. Help text is
	/// cleared before loading and hidden afterwards.
	/// </summary>
	public virtual unsafe void _TabSelectionChangingTo(uint nIndex)
	{
		TabDialogPage oFlag;
		if (nIndex < 1 || nIndex > _nNoFlags)
		{
			Library_XSharp.Functions.ErrorMsgBox("", "DynamicTabDialog:_TabSelectionChangingTo() illegal index: " + AsString(nIndex), this);
		}
		else
		{
			oFlag = (TabDialogPage)__Usual.ToObject(aFlags[(int)nIndex - 1]);
			if (!oFlag.ControlsDrawn)
			{
				VOWin32APILibrary.Functions.LockWindowUpdate(this.Handle());
				oFlag.DrawControls();
				VOWin32APILibrary.Functions.LockWindowUpdate(null);
			}
			if (!Empty(oHelpText))
			{
				oHelpText.CurrentText = "";
			}
			if (lLoadAndSave)
			{
				oFlag.Load(oFieldDataManager, false);
			}
			if (!Empty(oHelpText))
			{
				oHelpIcon.Hide();
				oHelpText.Hide();
			}
		}
	}

	/// <summary>
	/// Stores a caption and page pair. DrawTabs turns each pair into a tab after the flag tabs.
	/// </summary>
	public virtual void AppendTab(TabDialogPage oTabDialogPage, string cCaption)
	{
		AAdd(aCustomTabs, new __Array(new __Usual[] { cCaption, oTabDialogPage }));
	}

	/// <summary>
	/// Each of the three save buttons tells the split-button controller which save method was
	/// picked, then asks the owner to save.
	/// </summary>
	public virtual void ButtonSave(params __Usual[] args)
	{
		oSaveButtonController.SaveMethodCalled(h._buttonsave);
		Send(Owner, h._save);
	}

	public virtual void ButtonSaveChangeList(params __Usual[] args)
	{
		oSaveButtonController.SaveMethodCalled(h._buttonsavechangelist);
		Send(Owner, h._save);
	}

	public virtual void ButtonSaveNote(params __Usual[] args)
	{
		oSaveButtonController.SaveMethodCalled(h._buttonsavenote);
		Send(Owner, h._save);
	}

	/// <summary>
	/// With a button pane, close and save buttons, help icon and help text are placed by canvas
	/// width and the tab control starts 55 pixels down; without one it starts at the top.
	/// </summary>
	public virtual unsafe void DrawTabs(WindowCache oWindowCache, TabWindowDrawerProperties oTabWindowDrawerProperties, int nTabControlHeight, bool lDrawButtonPane)
	{
		DynamicFlagWindow oFlagWindow;
		FlagCache oFlagCache;
		IList<FlagCache> aFlagCache;
		Point oControlPosition;

		oTWDP = oTabWindowDrawerProperties;
		this.oWindowCache = oWindowCache;
		if (lDrawButtonPane)
		{
			this.oCloseButton = new PushButton(this, -1, new Point(IVarGet(__Usual.ToObject(CanvasArea), "Width") - 120, 9), new Dimension(100, 20));
			this.oCloseButton.HyperLabel = new HyperLabel(h._endwindow, Languages.Language.GetLang("LANG_CLOSE"));
			this.oCloseButton.OwnerAlignment = ButtonOwnerAlignment;
			this.oCloseButton.Show();

			// The setting name passed to the controller is built from the window cache's name.
			oSaveButtonController = new SaveChangeListSplitButtonController(oProject, "LastSaveUsingChangeList" + AsString(oWindowCache.Name), oTWDP.ForceSaveUsingChangeList, oTWDP.AllowSaveUsingChangeList, oTWDP.AllowSaveUsingLogNote);
			oSaveButtonController.Draw(this, new Point(IVarGet(__Usual.ToObject(CanvasArea), "Width") - 240, 9), new Dimension(100, 20));
			oSaveButtonController.OwnerAlignment = ButtonOwnerAlignment;

			this.oHelpIcon = new FixedIcon(this, -1, new Point(5, 10));
			this.oHelpIcon.SetIcon(new VO.Icon(2));
			this.oHelpIcon.OwnerAlignment = HelpIconOwnerAlignment;
			this.oHelpIcon.Hide();

			this.oHelpText = new XPMultiLineEdit(this, -1, new Point(45, 2), new Dimension(IVarGet(__Usual.ToObject(CanvasArea), "Width") - 300, 50));
			this.oHelpText.SetStyle(WS_VSCROLL, true);
			this.oHelpText.OwnerAlignment = HelpTextOwnerAlignment;
			this.oHelpText.ReadOnly = true;
			this.oHelpText.Hide();

			oControlPosition = new Point(0, 55);
		}
		else
		{
			oControlPosition = new Point(0, 0);
		}

		if (oTWDP.DrawTabs)
		{
			this.oTabControl = new _TabControl(this, 1, oControlPosition, new Dimension(IVarGet(__Usual.ToObject(CanvasArea), "Width"), nTabControlHeight), TCS_MULTILINE);
		}
		else
		{
			// Without visible tabs, fixed-width button style is used and the item size is set to 0
			// wide and 1 high, shrinking the tab headers to almost nothing.
			this.oTabControl = new _TabControl(this, 1, oControlPosition, new Dimension(IVarGet(__Usual.ToObject(CanvasArea), "Width"), nTabControlHeight), TCS_BUTTONS | TCS_MULTILINE | TCS_FIXEDWIDTH);
			VOWin32APILibrary.Functions.TabCtrl_SetItemSize(this.oTabControl.Handle(), 0, 1);
		}
		this.oTabControl.OwnerAlignment = TabControlOwnerAlignment;
		if (oTWDP.TabStyleFillWidth)
		{
			this.oTabControl.SetStyle(0, true);
		}

		// Only flags the filter accepts get a tab, and numbering stays contiguous. For flags A, B,
		// C with B excluded, A gets "1" and C gets "2". A repeated FlagNo makes Dictionary.Add
		// throw.
		oFlagNumberToTabIndexMap = new Dictionary<string, string>();
		aFlagCache = this.oWindowCache.Flags;
		this._nNoFlags = 0;
		aFlags = new __Array();
		for (int nFlag = 0; nFlag < aFlagCache.Count; nFlag++)
		{
			oFlagCache = aFlagCache[nFlag];
			if (oDynamicCacheFilter == null || oDynamicCacheFilter.Include(oFlagCache))
			{
				this._nNoFlags++;
				oFlagWindow = new DynamicFlagWindow(this, oProject, oFlagCache, oTWDP);
				oFlagWindow.DynamicCacheFilter = oDynamicCacheFilter;
				this.oTabControl.AppendTab(String2Symbol(AsString(this._nNoFlags)), oFlagCache.Name, oFlagWindow, 0);
				oFlagNumberToTabIndexMap.Add(oFlagCache.FlagNo, AsString(this._nNoFlags));
				if (!oTWDP.Texture)
				{
					oFlagWindow.Background = Library_XSharp.Functions.GetSysBrush(COLOR_BTNFACE);
				}
				AAdd(aFlags, oFlagWindow);
			}
		}

		// Custom tabs get the next symbols but no map entry, so marking and SetTabReadOnly never
		// reach them.
		for (int nCustomTab = 0; nCustomTab < ALen(aCustomTabs); nCustomTab++)
		{
			this._nNoFlags++;
			this.oTabControl.AppendTab(String2Symbol(AsString(this._nNoFlags)), aCustomTabs[nCustomTab, 0], aCustomTabs[nCustomTab, 1], 0);
			AAdd(aFlags, aCustomTabs[nCustomTab, 1]);
		}

		// Each tab is selected once in order; if there is any tab, the first page is drawn, given
		// its first control and selected last.
		for (uint nFlag = 1; nFlag <= this._nNoFlags; nFlag++)
		{
			this.oTabControl.SelectTab(String2Symbol(AsString(nFlag)));
		}

		if (this._nNoFlags > 0)
		{
			Send(aFlags[0], h._drawcontrols);
			Send(aFlags[0], h._setfirsttabcontrol);
			this.oTabControl.SelectTab(String2Symbol("1"));
		}
		this.oTabControl.Show();
	}

	public virtual void HideSaveButton(params __Usual[] args)
	{
		if (!Empty(oSaveButtonController))
		{
			oSaveButtonController.Hide();
		}
	}

	/// <summary>
	/// Once a page returns false, the later pages are no longer loaded and the result stays false.
	/// With marking on, a flag tab gets " *" when the manager has any necessary or impossible mark
	/// for that flag number.
	/// </summary>
	public virtual bool Load(FieldDataManager oFieldDataManager, bool lForceReload)
	{
		TabDialogPage oFlag;
		bool lRet;
		this.oFieldDataManager = oFieldDataManager;
		this.oItem = oFieldDataManager.Item;
		lRet = true;
		for (int dwI = 0; dwI < this._nNoFlags; dwI++)
		{
			oFlag = (TabDialogPage)__Usual.ToObject(aFlags[dwI]);
			lRet = lRet ? oFlag.Load(oFieldDataManager, lForceReload) : false;
		}
		if (lMarkElements)
		{
			foreach (string cTabIndex in FlagNumbersInTabs)
			{
				MarkTabAsMarked(cTabIndex, oFieldDataManager.HasAnyWithMarkType(cTabIndex, new __Array(new __Usual[] { (int)MarkType.MarkNecessary, (int)MarkType.MarkImpossible })));
			}
		}
		return lRet;
	}

	/// <summary>
	/// Adds or removes the " *" suffix on a flag tab without doubling it: "General" becomes
	/// "General *" and back. Unknown flag numbers, or a call before DrawTabs, do nothing.
	/// </summary>
	private void MarkTabAsMarked(string cFlagNo, bool lMark)
	{
		__Symbol cTabIndex;
		string cTabCaption;
		string cMarker;
		cMarker = " *";

		if (!Empty(oFlagNumberToTabIndexMap) && oFlagNumberToTabIndexMap.ContainsKey(cFlagNo))
		{
			cTabIndex = String2Symbol(oFlagNumberToTabIndexMap[cFlagNo]);
			cTabCaption = "";
			cTabCaption = oTabControl.GetCaption(cTabIndex);
			if (lMark)
			{
				if (!cTabCaption.EndsWith(cMarker))
				{
					oTabControl.SetCaption(cTabIndex, cTabCaption + cMarker);
				}
			}
			else
			{
				if (cTabCaption.EndsWith(cMarker))
				{
					oTabControl.SetCaption(cTabIndex, cTabCaption.Substring(0, cTabCaption.Length - cMarker.Length));
				}
			}
		}
	}

	/// <summary>
	/// Tab-change events are handled here and not forwarded. Control selection and mouse entry show
	/// the element's help text, or hide the help when there is none. All other events, those two
	/// included, go on to the owner when it has a Notify method.
	/// </summary>
	public virtual __Usual Notify(params __Usual[] args)
	{
		__Usual sEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
		__Usual uValue = args != null && args.Length >= 2 ? args[1] : __Usual._NIL;
		GUIElement oGUIElement;
		string cHelpText = "";
		if ((__Symbol)sEvent == h._tabpagechangingto)
		{
			this._TabSelectionChangingTo((uint)uValue);
		}
		else
		{
			if ((__Symbol)sEvent == h._selectedcontrolchanged || (__Symbol)sEvent == h._mousemovecontrolenter)
			{
				oGUIElement = (GUIElement)__Usual.ToObject(uValue);
				if (!Empty(oGUIElement.GroupElementCache))
				{
					cHelpText = oGUIElement.GroupElementCache.HelpText;
				}
				if (!Empty(oHelpText))
				{
					if (!Empty(cHelpText))
					{
						oHelpText.CurrentText = cHelpText;
						oHelpIcon.Show();
						oHelpText.Show();
					}
					else
					{
						oHelpIcon.Hide();
						oHelpText.Hide();
					}
				}
			}
			else if ((__Symbol)sEvent == h._flagmarked && !Empty(uValue))
			{
				MarkTabAsMarked(AsString(uValue), true);
			}
			if (IsMethod(__Usual.ToObject(Owner), (string)h._notify))
			{
				Send(Owner, h._notify, sEvent, uValue);
			}
		}
		return __Usual._NIL;
	}

	/// <summary>
	/// Stops saving at the first page that returns false. With three pages where the second fails,
	/// the third is not saved and false is returned.
	/// </summary>
	public virtual bool Save(params __Usual[] args)
	{
		TabDialogPage oFlag;
		bool lRet;
		lRet = true;
		for (int dwI = 0; dwI < this._nNoFlags; dwI++)
		{
			oFlag = (TabDialogPage)__Usual.ToObject(aFlags[dwI]);
			lRet = lRet && oFlag.Save();
		}
		return lRet;
	}

	/// <summary>
	/// Searches only DynamicFlagWindow pages. The page is drawn and loaded through
	/// _TabSelectionChangingTo before its tab is selected. Returns false for an empty flag number,
	/// before the tab control exists, or when no page matches.
	/// </summary>
	public virtual bool SelectFlag(string cFlagNo)
	{
		if (Empty(cFlagNo) || Empty(oTabControl))
		{
			return false;
		}
		for (uint nTabCount = 1; nTabCount <= this._nNoFlags; nTabCount++)
		{
			if (IsInstanceOfUsual(aFlags[(int)nTabCount - 1], (string)h._dynamicflagwindow) && ((DynamicFlagWindow)__Usual.ToObject(aFlags[(int)nTabCount - 1])).FlagNo == cFlagNo)
			{
				_TabSelectionChangingTo(nTabCount);
				oTabControl.SelectTab(String2Symbol(AsString(nTabCount)));
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Moves one tab forward or back with wraparound. With three tabs, next from 3 goes to 1 and
	/// previous from 1 goes to 3. If the current page is not in the list, nothing changes.
	/// </summary>
	public virtual void SelectNextFlag(bool lNext)
	{
		TabDialogPage oCurrent;
		uint dwI;
		uint dwJ;

		oCurrent = CurrentFlag;
		for (dwI = 1; dwI <= this._nNoFlags; dwI++)
		{
			if (__Usual.ToObject(aFlags[(int)dwI - 1]) == oCurrent)
			{
				if (lNext)
				{
					dwJ = dwI == this._nNoFlags ? 1 : dwI + 1;
				}
				else
				{
					dwJ = dwI == 1 ? this._nNoFlags : dwI - 1;
				}
				_TabSelectionChangingTo(dwJ);
				oTabControl.SelectTab(String2Symbol(AsString(dwJ)));
				return;
			}
		}
	}

	/// <summary>
	/// Applies read-only to every page, flag and custom alike, and hides the save button when
	/// read-only.
	/// </summary>
	public virtual void SetReadOnly(bool lValue)
	{
		TabDialogPage oFlag;
		lIsReadOnly = lValue;
		for (int nI = 0; nI < this._nNoFlags; nI++)
		{
			oFlag = (TabDialogPage)__Usual.ToObject(aFlags[nI]);
			oFlag.SetReadOnly(lValue);
		}
		if (lValue)
		{
			this.HideSaveButton();
		}
		else
		{
			this.ShowSaveButton();
		}
	}

	/// <summary>
	/// Only flag tabs in the map are affected. Before DrawTabs the map is null and nothing happens.
	/// </summary>
	public void SetTabReadOnly(string cFlagNo, bool lReadOnly)
	{
		__Symbol cTabIndex;
		if (!Empty(oFlagNumberToTabIndexMap))
		{
			if (oFlagNumberToTabIndexMap.ContainsKey(cFlagNo))
			{
				cTabIndex = String2Symbol(oFlagNumberToTabIndexMap[cFlagNo]);
				((TabDialogPage)__Usual.ToObject(oTabControl.GetTabPage(cTabIndex))).SetReadOnly(lReadOnly);
			}
		}
	}

	/// <summary>
	/// Uses the controller that DrawTabs creates only when the button pane is drawn.
	/// </summary>
	public virtual void ShowDropDownButtonMenu(params __Usual[] args)
	{
		oSaveButtonController.ShowDropDownButtonMenu();
	}

	public virtual void ShowSaveButton(params __Usual[] args)
	{
		if (!Empty(oSaveButtonController))
		{
			oSaveButtonController.Show();
		}
	}
}
