/*
 * Provides an abstract split window that hosts a sortable list view, optionally under a fixed
 * header pane, and adds selection, checkbox, view-mode, export and refresh behaviour to it for
 * subclasses. Subclasses fill the list and supply the Excel export, because BuildListView here
 * only reports an error and DoExport2Excel is abstract. Item-change notifications are coalesced:
 * ListViewItemChanged stores the latest selection event and posts one private message, and
 * Dispatch later clears the flag and calls ListViewSelectionChanged once. The five view methods
 * keep the check states of the context menu and toolbar in step and save the chosen view per class
 * under the current user's registry, which RestoreView reads back. Refresh, key and return-key
 * handling is forwarded to the Owner when it answers the matching method.
 */
using System;
using System.Runtime.InteropServices;
using XSharp;
using XSharp.Internal;
using VO;
using Languages;
using Library_XSharp;
using Library;
using RtFunctions = XSharp.RT.Functions;



public abstract class ListWindowCommon : FixedSplitWindow, IExport2Excel, IExport2Word
{

    /// <summary>
    /// The list control every member works on; it is created in the parameterised constructor, so
    /// the parameterless constructor leaves it null.
    /// </summary>
    protected FastSortListView oListView;
    /// <summary>
    /// Header text as given to the constructor, normalised so that null becomes an empty string;
    /// DoExport2Word uses Caption instead when it is empty.
    /// </summary>
    protected string cListHeader;
    /// <summary>
    /// Header control, created only when header text was supplied; Resize tests it to decide
    /// whether the two-pane layout needs adjusting.
    /// </summary>
    protected VO.FixedText oListHeader;
    // Checkbox-Support
    protected string cCheckBoxValueField;
    // If TRUE take white background else listview background
    protected bool lWhiteBackgroud;
    // Dont show SelectItemChanged if TRUE
    protected bool lIgnoreSelectionChangedMsg;
    // Last import SelectionChanged-msg received
    protected VO.Event oLastSelectionEvent;
    /// <summary>
    /// Column whose item value must hold a ListItemDesc object for GetNextListItems; it keeps its
    /// default of 0 unless a subclass assigns it.
    /// </summary>
    protected int nObjectCol;

    /// <summary>
    /// Win32 list-view style bits passed when the list view is created: report (details) view, with
    /// the selection still shown when the control loses focus.
    /// </summary>
    private const int LVS_REPORT = 0x0001;
    private const int LVS_SHOWSELALWAYS = 0x0008;

    /// <summary>
    /// Creates no list view and no header, so members that dereference oListView cannot be used
    /// until a subclass sets it.
    /// </summary>
    protected ListWindowCommon()
    {
    }

    /// <summary>
    /// ListWindowCommon(oOwner, cListHeader): the list view in the last pane, under a 20-pixel
    /// header pane holding the header text when one is given (the layout Resize keeps).
    /// </summary>
    protected ListWindowCommon(object oOwner, string cListHeader = null)
        : base(oOwner)
    {
        // A null header becomes an empty string, so later code can test it without a null check.
        this.cListHeader = cListHeader ?? "";
        // Without a header the list view takes pane 1 of the default layout.
        int nPane = 1;
        if (!string.IsNullOrEmpty(this.cListHeader))
        {
            // With a header the layout becomes one column by two rows: the 20-pixel header sits in
            // pane 1 and the list in pane 2, matching the pane numbers Resize uses.
            Layout = new VO.Dimension(1, 2);
            oListHeader = new VO.FixedText(this, -1, new VO.Point(0, 0), new VO.Dimension(200, 20), this.cListHeader);
            SetPaneClient(oListHeader, 1);
            nPane = 2;
        }
        // The list view gets control ID 1000 and a placeholder 200x200 size; the pane assignment
        // and Resize set its real size.
        oListView = new FastSortListView(this, 1000, new VO.Point(0, 0), new VO.Dimension(200, 200), LVS_REPORT | LVS_SHOWSELALWAYS);
        SetPaneClient(oListView, nPane);
    }


    #region public interface

    /// <summary>
    /// True exactly when the list view holds no items, whatever its columns are.
    /// </summary>
    public virtual bool Empty
    {
        // EMPTY array
        get
        {
            if (oListView.ItemCount == 0)
            {
                return true;
            }
            return false;
        }
    }


    /// <summary>
    /// Returns the header control, which is null when the window was built without header text.
    /// </summary>
    public virtual __Usual Header
    {
        // Header of window
        get
        {
            return oListHeader;
        }
    }


    public virtual FastSortListView ListView
    {
        // List
        get
        {
            return oListView;
        }
    }


    /// <summary>
    /// Write-only: false sets the single-selection style and true clears it.
    /// </summary>
    public virtual bool MultipleSelect
    {
        // Is it possible to select multiple items ?
        set
        {
            bool lMultiple = value;
            oListView.SetStyle(4, !lMultiple);    // LVS_SINGLESEL
        }
    }


    public virtual int SelectedCount
    {
        // How many items do we have selected ?
        get
        {
            return oListView.SelectedCount;
        }
    }

    #endregion public interface
    #region Export & Printing
    /// <summary>
    /// Writes straight into a new workbook without prompting; the workbook is shown only if both
    /// Start and the subclass export succeed, and a failure in either returns false without showing
    /// it.
    /// </summary>
    public virtual bool Export2Excel()
    {
        // No prompty - export directly
        ExcelListWriter oWriter;

        oWriter = new ExcelListWriter();
        if (!oWriter.Start())
        {
            return false;
        }

        // 14 is the header style passed on to the subclass implementation.
        if (!DoExport2Excel(oWriter, 14))
        {
            return false;
        }

        oWriter.Show();

        return true;
    }


    /// <summary>
    /// Works the same way as Export2Excel but for Word, passing header style -3 to DoExport2Word.
    /// </summary>
    public virtual bool Export2Word()
    {
        // No prompty - export directly
        WordListWriter oWriter;
        oWriter = new WordListWriter();

        if (!oWriter.Start())
        {
            return false;
        }

        if (!DoExport2Word(oWriter, -3))
        {
            return false;
        }

        oWriter.Show();

        return true;
    }


    public abstract bool DoExport2Excel(ExcelListWriter oWriter, int nHeaderStyle);


    /// <summary>
    /// Writes the header, then the generated-info block, then every list row through
    /// WriteListWindow. Argument and COM errors are reported in a message box and turned into a
    /// false result; any other exception propagates to the caller.
    /// </summary>
    public virtual bool DoExport2Word(WordListWriter oWriter, int nHeaderStyle)
    {
        try
        {
            // Write header
            oWriter.AppendHeader((string)(RtFunctions.Empty(cListHeader) ? (__Usual)Caption : (__Usual)cListHeader), nHeaderStyle);

            // Write generated info
            oWriter.FillGeneratedInfo();

            // Write the lines
            oWriter.WriteListWindow(this);
        }
        catch (System.ArgumentException oEx)
        {
            // ArgumentException text is shown to the user as it stands, while COM failures get a
            // generic localised message.
            Library_XSharp.Functions.ErrorMsgBox("", oEx.Message, this);
            return false;
        }
        catch (COMException)
        {
            Library_XSharp.Functions.ErrorMsgBox("", Language.GetLang("LANG_ERROR_DURING_OFFICE_EXPORT"), this);
            return false;
        }

        return true;
    }

    #endregion
    #region Main Methods
    /// <summary>
    /// Applies the state to every item using 1-based indices. In checkbox mode it sets each item's
    /// Checked flag instead of its selection, so the selection itself stays as it was. It returns
    /// without doing anything when there are no columns or no items.
    /// </summary>
    public virtual void _SelectAll(bool l)
    {
        uint i, nItems;
        VO.ListView oList;
        VO.ListViewItem atts;

        oList = oListView;
        nItems = (uint)oList.ItemCount;
        if (oList.ColumnCount == 0 || nItems == 0)
        {
            return;
        }
        if (!oList.CheckBoxes)
        {
            // select ListViewItem
            for (i = 1; i <= nItems; i++)
            {
                oListView.SelectItem(i, l);
            }
            return;
        }
        // handle CheckBoxes
        for (i = 1; i <= nItems; i++)
        {
            // Item attributes are fetched, changed and written back one item at a time; items
            // whose attributes come back empty are skipped.
            atts = (VO.ListViewItem)__Usual.ToObject(oList.GetItemAttributes(i));
            if (!RtFunctions.Empty(atts))
            {
                atts.Checked = l;
                oList.SetItemAttributes(atts);
            }
        }
    }


    /// <summary>
    /// Reports the concrete class name in an error box and then throws, so any subclass that is
    /// expected to fill the list must override this method.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void BuildListView(params __Usual[] _args)
    {
        new ErrorBox(__Usual._NIL, "BuildListView() must be overwritten by sub classes in order to work - " + RtFunctions.AsString(RtFunctions.ClassName(this))).Show();
        throw new WrappedException(null);
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void DeleteSelectedItem(params __Usual[] _args)
    {
        // use this method with caution !!!
        // NOTE: since data in items are objects
        VO.ListViewItem item;
        int nIndex;

        // Does nothing when no item is selected. Otherwise it removes that item and moves the
        // selection to a neighbour so the user keeps a current row.
        item = GetSelectedItem();

        if (!RtFunctions.Empty(item))
        {
            nIndex = item.ItemIndex;
            oListView.DeleteItem(nIndex);
            // Prefers the item above the deleted one. Example: deleting item 3 of 3 leaves 2 items
            // and selects item 2. Deleting item 1 of 3 gives nIndex-1 = 0, so the else branch
            // selects the new item 1, which was item 2 before.
            if (nIndex - 1 > 0 && oListView.ItemCount > 0)
            {
                oListView.SelectItem(nIndex - 1, true);
            }
            else
            {
                if (nIndex <= oListView.ItemCount)
                {
                    oListView.SelectItem(nIndex, true);
                }
            }
            oListView.SetFocus();
        }
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void DeselectAll(params __Usual[] _args)
    {
        _SelectAll(false);
    }


    [ClipperCallingConvention(new string[] { })]
    public override __Usual Destroy(params __Usual[] _args)
    {
        // destroy context menu (like destroy in Formwindow)
        try
        {
            VO.Window oWin;
            // Climbs the owner chain while the current window is not a ShellWindow and its owner
            // is an AppWindow, and stops at the first window that breaks either condition.
            oWin = (VO.Window)__Usual.ToObject(Owner);

            while (!RtFunctions.Empty(oWin) && !RtFunctions.IsInstanceOf(oWin, "ShellWindow") && RtFunctions.IsInstanceOf(__Usual.ToObject(oWin.Owner), "AppWindow"))
            {
                oWin = (VO.Window)__Usual.ToObject(oWin.Owner);
            }

            // The history reference is removed only if the window reached by the climb has that
            // method; otherwise nothing is sent.
            if (!RtFunctions.Empty(oWin) && RtFunctions.IsMethod(oWin, "DeleteNextPrevWindowReference"))
            {
                RtFunctions.Send(oWin, "DeleteNextPrevWindowReference", this);    // make sure our window is not forgotten in history
            }

            // The context menu is destroyed and then cleared, so a second Destroy call will not
            // send Destroy to it again.
            if (__Usual.ToObject(oListView.ContextMenu) != null)
            {
                RtFunctions.Send(oListView.ContextMenu, "Destroy");
                oListView.ContextMenu = new __Usual(null);
            }
        }
        catch
        {
        }

        // Because of the empty catch above, the base Destroy runs even when unhooking the history
        // or the menu throws.
        return base.Destroy();
    }


    /// <summary>
    /// Replaces any existing context menu with one submenu holding Select all (1241) and Deselect
    /// all (1242); the symbols of these items match the SelectAll and DeselectAll methods of this
    /// class.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void EnableCheckBoxes(params __Usual[] _args)
    {
        oListView.CheckBoxes = true;

        // ContextMenu
        Menu oContextMenu, oSubMenu;
        oContextMenu = new Menu();
        oSubMenu = new Menu();
        oSubMenu.AppendItem(1241, new HyperLabel(new __Symbol("SELECTALL"), Language.GetLang("LANG_SELECT_ALL"), __Usual._NIL, Language.GetLang("LANG_SELECT_ALL")));
        oSubMenu.AppendItem(1242, new HyperLabel(new __Symbol("DESELECTALL"), Language.GetLang("LANG_DESELECT_ALL"), __Usual._NIL, Language.GetLang("LANG_DESELECT_ALL")));
        oContextMenu.AppendItem(oSubMenu, "");
        oListView.ContextMenu = oContextMenu;
    }



    [ClipperCallingConvention(new string[] { "oEvent" })]
    public override __Usual FocusChange(params __Usual[] _args)
    {
        // when window gets activated set focus to listview
        __Usual oEvent = (_args == null || _args.Length < 1) ? __Usual._NIL : _args[0];
        // Only a gained focus moves focus into the list, and only when the list holds items;
        // losing focus just passes through to the base handler.
        if ((bool)RtFunctions.IVarGet(__Usual.ToObject(oEvent), "GotFocus") && !RtFunctions.Empty(oListView) && oListView.ItemCount > 0)
        {
            oListView.SetFocus();
        }

        return base.FocusChange(oEvent);
    }

    #region NEXT/PREV

    /// <summary>
    /// Collects up to nNoMaxHistory ListItemDesc objects around position nIndex, which is 1-based,
    /// and writes each object's list position into its Index. The item at nIndex itself is never
    /// included. Any missing item, non-ListItemDesc value or empty object throws away everything
    /// collected so far and returns an empty array.
    /// </summary>
    public virtual __Array GetNextListItems(bool lNext, int nNoMaxHistory, int nIndex)
    {
        // return max nNoMaxHistory entries as ListItemDesc: from nIndex incl to nNoMaxHistory incl
        // NOTE: requires description in object as ListItemDesc

        ListItemDesc info;
        int nItems;
        int i, nMax, nRest;
        VO.ListViewItem atts;
        VO.ListView oList;
        VO.ListViewColumn colIndex;
        __Symbol objectSym;
        __Array item;

        item = new __Array();

        oList = oListView;
        if (RtFunctions.Empty(oList))
        {
            return new __Array();
        }

        // check prerequirements
        nItems = oList.ItemCount;
        // An nIndex outside 1..ItemCount gives an empty result, and so does an empty list.
        if (nIndex > nItems || nIndex < 1)
        {
            return new __Array();
        }

        // The value is read under the name symbol of column nObjectCol, so that column must exist.
        colIndex = (VO.ListViewColumn)__Usual.ToObject(oList.GetColumn(nObjectCol));
        if (RtFunctions.Empty(colIndex))
        {
            return new __Array();
        }
        objectSym = colIndex.NameSym;

        if (lNext)
        {
            // Forward example: 10 items, nIndex 4 and a limit of 3 give nRest = min(6, 3) = 3, so
            // items 5, 6 and 7 are returned. When nIndex is the last item, nRest is 0 and the
            // result is empty.
            nRest = (int)RtFunctions.Min(nItems - nIndex, nNoMaxHistory);
            for (i = 1; i <= nRest; i++)
            {
                atts = (VO.ListViewItem)__Usual.ToObject(oList.GetItemAttributes(i + nIndex));
                if (RtFunctions.Empty(atts))
                {
                    return new __Array();
                }

                if (!RtFunctions.IsObject(atts.GetValue(objectSym)) ||
                    !RtFunctions.IsInstanceOf(__Usual.ToObject(atts.GetValue(objectSym)), "ListItemDesc"))
                {
                    // The diagnostic goes to console output and names the failing position and its
                    // value; in the backward branch only the first line is written.
                    RtFunctions.QOut("Error: ListWindowCommon:GetNextListItems() There is no object behind first column or not instance of ListItemDesc!");
                    RtFunctions.QOut("  item: " + RtFunctions.AsString(i + nIndex));
                    RtFunctions.QOut(atts.GetValue(objectSym));
                    return new __Array();
                }

                info = (ListItemDesc)__Usual.ToObject(atts.GetValue(objectSym));
                if (RtFunctions.Empty(info))
                {
                    return new __Array();
                }

                // The stored object itself is changed, so its Index keeps the position from the
                // most recent call.
                info.Index = i + nIndex;
                RtFunctions.AAdd(item, info);
            }
        }
        else                                            // previous entries (backward)
        {
            // Backward example: nIndex 4 and a limit of 2 give nMax = max(2, 1) = 2, so items 3
            // and 2 are returned in that order, nearest first. When nIndex is 1 the loop never
            // runs.
            nMax = (int)RtFunctions.Max(nIndex - nNoMaxHistory, 1);
            for (i = nIndex - 1; i >= nMax; i--)
            {
                atts = (VO.ListViewItem)__Usual.ToObject(oList.GetItemAttributes(i));
                if (RtFunctions.Empty(atts))
                {
                    return new __Array();
                }

                if (!RtFunctions.IsObject(atts.GetValue(objectSym)) ||
                    !RtFunctions.IsInstanceOf(__Usual.ToObject(atts.GetValue(objectSym)), "ListItemDesc"))
                {
                    RtFunctions.QOut("Error: ListWindowCommon:GetNextListItems() There is no object behind first column or not instance of ListItemDesc!");
                    return new __Array();
                }

                info = (ListItemDesc)__Usual.ToObject(atts.GetValue(objectSym));
                if (RtFunctions.Empty(info))
                {
                    return new __Array();
                }

                info.Index = i;
                RtFunctions.AAdd(item, info);
            }
        }

        return item;
    }

    #endregion

    [ClipperCallingConvention(new string[] { })]
    public virtual VO.ListViewItem GetSelectedItem(params __Usual[] _args)
    {
        // Returns only one item from the list view, even when several items are selected.
        return (VO.ListViewItem)__Usual.ToObject(oListView.GetSelectedItem());
    }


    [ClipperCallingConvention(new string[] { })]
    public virtual __Array GetSelectedItems(params __Usual[] _args)
    {
        return oListView.GetSelectedArray();
    }


    [ClipperCallingConvention(new string[] { })]
    public virtual void IconView(params __Usual[] _args)
    {
        // Each view method checks its own ID on both the context menu and the toolbar and unchecks
        // the other four. Icon view is 1106, report view 1107, tile view 1252, small-icon view
        // 1108 and list view 1109. Each then saves the view, so a view chosen in code is also
        // remembered.
        oListView.ViewAs(new __Symbol("ICONVIEW"));
        if (!RtFunctions.Empty(oListView.ContextMenu))
        {
            RtFunctions.Send(oListView.ContextMenu, "CheckItem", 1106);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1107);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1252);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1108);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1109);
        }
        if (!RtFunctions.Empty(ToolBar))
        {
            RtFunctions.Send(ToolBar, "ClickItem", 1106);
            RtFunctions.Send(ToolBar, "UnClickItem", 1107);
            RtFunctions.Send(ToolBar, "UnClickItem", 1252);
            RtFunctions.Send(ToolBar, "UnClickItem", 1108);
            RtFunctions.Send(ToolBar, "UnClickItem", 1109);
        }
        SaveView();
    }


    [ClipperCallingConvention(new string[] { "oListViewColumnClickEvent" })]
    public override __Usual ListViewColumnClick(params __Usual[] _args)
    {
        __Usual oCommandEvent;
        oCommandEvent = (_args == null || _args.Length < 1) ? __Usual._NIL : _args[0];
        // A null event is ignored entirely, neither passed to the base handler nor sorted.
        if (__Usual.ToObject(oCommandEvent) != null)
        {
            base.ListViewColumnClick(oCommandEvent);
            if (ListView != null)
            {
                // Sorts by the column the event reports, after the base class has handled the
                // click.
                ListView.SortByColumn(RtFunctions.IVarGet(__Usual.ToObject(oCommandEvent), "ListViewColumn"), false);
            }
        }
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { "oEvent" })]
    public override unsafe __Usual ListViewItemChanged(params __Usual[] _args)
    {
        // Check if event needs to automaticly update any other windows
        __Usual oEvent;

        oEvent = (_args == null || _args.Length < 1) ? __Usual._NIL : _args[0];
        // Only the item changes that the helper classifies as selection changes are considered;
        // the base handler still runs for every event.
        if (!RtFunctions.Empty(oEvent) && Library_XSharp.Functions.ListViewItemEvent_SelectionChanged((VO.Event)__Usual.ToObject(oEvent)))
        {
            // Each selection change overwrites the stored event, so if several arrive before the
            // posted message is handled, only the last one reaches ListViewSelectionChanged.
            oLastSelectionEvent = (VO.Event)__Usual.ToObject(oEvent);
            if (!lIgnoreSelectionChangedMsg)
            {
                // The flag makes sure only one message is pending at a time; Dispatch clears it
                // when the message arrives, so the next change posts again.
                lIgnoreSelectionChangedMsg = true;
                VOWin32APILibrary.Functions.PostMessage(Handle(), 1025u, 0u, 0);
            }
        }
        return base.ListViewItemChanged(oEvent);
    }



    [ClipperCallingConvention(new string[] { "oListViewKeyEvent" })]
    public override __Usual ListViewKeyDown(params __Usual[] _args)
    {
        // Event
        __Usual oEvent;
        oEvent = (_args == null || _args.Length < 1) ? __Usual._NIL : _args[0];
        // Standard actions
        base.ListViewKeyDown(oEvent);
        // Additional actions
        if (RtFunctions.IVarGet(__Usual.ToObject(oEvent), "KeyCode") == 116)    // F5
        {
            RefreshList();
        }
        return __Usual._NIL;
    }

    #endregion



    /// <summary>
    /// Remembers the selected index, rebuilds the list, then reselects the same position if it
    /// still exists. Example: item 5 selected and the rebuilt list has 4 items, so nothing is
    /// reselected. With 6 items or more, item 5 is selected and focused.
    /// </summary>
    public virtual void RefreshList()
    {
        // set ListView content updated and re-setting selected item
        int id = 0;
        VO.ListViewItem oItem = GetSelectedItem();
        // An id of 0 means no selection was found, and it also skips the reselect step below.
        if (!RtFunctions.Empty(oItem) && oItem.Selected)
        {
            id = oItem.ItemIndex;
        }

        // The Owner's RefreshListView takes priority and receives this window; only when the Owner
        // lacks it does the window call its own RefreshListView, and if neither has the method
        // nothing is rebuilt.
        if (RtFunctions.IsMethod(__Usual.ToObject(Owner), "RefreshListView"))
        {
            RtFunctions.Send(Owner, "RefreshListView", this);
        }
        else if (RtFunctions.IsMethod(this, "RefreshListView"))
        {
            RtFunctions.Send(this, "RefreshListView");
        }
        if (id > 0 && id <= oListView.ItemCount)
        {
            // reverse selection if previously existing
            oItem = GetSelectedItem();
            // Any selection the rebuild created is cleared first, so that the remembered item is
            // not selected alongside another one.
            if (!RtFunctions.Empty(oItem))
            {
                oItem.Selected = false;
                oItem.Focused = false;
                oListView.SetItemAttributes(oItem);
            }
            // and select again id
            oItem = (VO.ListViewItem)__Usual.ToObject(oListView.GetItemAttributes(id));
            oItem.Selected = true;
            oItem.Focused = true;
            oListView.SetItemAttributes(oItem);
        }
    }


    /// <summary>
    /// The message ListViewItemChanged posts (1025) runs after the notification: the flag clears, so
    /// the next change posts again, and ListViewSelectionChanged gets the last selection event kept.
    /// </summary>
    public override __Usual Dispatch(params __Usual[] _args)
    {
        __Usual oEvent = (_args == null || _args.Length < 1) ? __Usual._NIL : _args[0];
        // Handles only message 1025, answering 1 without calling the base; every other event goes
        // to the base Dispatch.
        if (!RtFunctions.Empty(oEvent) && ((VO.Event)__Usual.ToObject(oEvent)).uMsg == 1025u)
        {
            lIgnoreSelectionChangedMsg = false;
            ListViewSelectionChanged(new __Usual(oLastSelectionEvent));
            return 1;
        }
        return base.Dispatch(oEvent);
    }

    [ClipperCallingConvention(new string[] { "oEvent" })]
    public virtual __Usual ListViewSelectionChanged(params __Usual[] _args)
    {
        // virtual method
        return __Usual._NIL;
    }


    /// <summary>
    /// Handles nothing itself; the key goes to the Owner when it has OnKey and is otherwise
    /// dropped.
    /// </summary>
    [ClipperCallingConvention(new string[] { "oCon", "wKeyCode" })]
    public virtual void OnKey(params __Usual[] _args)
    {
        __Usual oCon, wKeyCode;
        oCon = (_args == null || _args.Length < 1) ? __Usual._NIL : _args[0];
        wKeyCode = (_args == null || _args.Length < 2) ? __Usual._NIL : _args[1];
        if (RtFunctions.IsMethod(__Usual.ToObject(Owner), "OnKey"))
        {
            RtFunctions.Send(Owner, "OnKey", oCon, wKeyCode);
        }
    }

    [ClipperCallingConvention(new string[] { "oCon", "wKeyCode" })]
    public virtual void OnKeyDown(params __Usual[] _args)
    {
        __Usual wKeyCode;
        wKeyCode = (_args == null || _args.Length < 2) ? __Usual._NIL : _args[1];
        // A negative GetKeyState value means Control is held down; without Control these letter
        // codes do nothing here.
        if (VOWin32APILibrary.Functions.GetKeyState(VOWin32APILibrary.Functions.VK_CONTROL) < 0 && wKeyCode == 69)    // Control+E
        {
            Export2Excel();
        }
        else if (VOWin32APILibrary.Functions.GetKeyState(VOWin32APILibrary.Functions.VK_CONTROL) < 0 && wKeyCode == 87)    // Control+W
        {
            Export2Word();
        }
        else if (VOWin32APILibrary.Functions.GetKeyState(VOWin32APILibrary.Functions.VK_CONTROL) < 0 && wKeyCode == 65)    // Control+A
        {
            _SelectAll(true);
        }
    }

    [ClipperCallingConvention(new string[] { "oListView" })]
    public virtual __Usual OnReturnKey(params __Usual[] _args)
    {
        __Usual oListView;
        oListView = (_args == null || _args.Length < 1) ? __Usual._NIL : _args[0];
        // The list view argument is passed on unchanged to the Owner; without an Owner handler the
        // key is ignored.
        if (RtFunctions.IsMethod(__Usual.ToObject(Owner), "OnReturnKey"))
        {
            RtFunctions.Send(Owner, "OnReturnKey", oListView);
        }
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { "oListView" })]
    public virtual __Usual OnReturnKeyDown(params __Usual[] _args)
    {
        __Usual oListView;
        oListView = (_args == null || _args.Length < 1) ? __Usual._NIL : _args[0];
        // Works like OnReturnKey, but for the key-down variant.
        if (RtFunctions.IsMethod(__Usual.ToObject(Owner), "OnReturnKeyDown"))
        {
            RtFunctions.Send(Owner, "OnReturnKeyDown", oListView);
        }
        return __Usual._NIL;
    }


    [ClipperCallingConvention(new string[] { })]
    public virtual void ReportView(params __Usual[] _args)
    {
        // use this method with caution !!!
        // NOTE: since data in items are objects

        ListView.ViewAs(new __Symbol("REPORTVIEW"));
        if (!RtFunctions.Empty(oListView.ContextMenu))
        {
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1106);
            RtFunctions.Send(oListView.ContextMenu, "CheckItem", 1107);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1252);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1108);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1109);
        }
        if (!RtFunctions.Empty(ToolBar))
        {
            RtFunctions.Send(ToolBar, "UnClickItem", 1106);
            RtFunctions.Send(ToolBar, "ClickItem", 1107);
            RtFunctions.Send(ToolBar, "UnClickItem", 1252);
            RtFunctions.Send(ToolBar, "UnClickItem", 1108);
            RtFunctions.Send(ToolBar, "UnClickItem", 1109);
        }
        SaveView();
    }


    [ClipperCallingConvention(new string[] { "oRE" })]
    public override __Usual Resize(params __Usual[] _args)
    {
        // since this is VIRTUAL in FWindow we need to overwrite it:
        // (do the same code as in FixedSplitWindow, then add our own...)
        __Usual oRE;
        oRE = (_args == null || _args.Length < 1) ? __Usual._NIL : _args[0];
        // The base class sizes the panes first; a header then needs its own pass, because its pane
        // has a fixed height.
        base.Resize(oRE);
        // ugly: set header width too (has its own control, thus we needed to set pane size of header in FixedSplitWindow:Resize(oRE)
        if (!RtFunctions.Empty(oListHeader))
        {
            SuspendUpdate();
            // Pane 1 keeps a height of 20 and the full width, and pane 2 gets the rest. Example: a
            // 600x400 resize gives a 600x20 header and a 600x380 list. Updates are suspended
            // around both calls so the window is redrawn only once.
            SetPaneSize(new Dimension(RtFunctions.IVarGet(__Usual.ToObject(oRE), "Width"), 20), 1);
            SetPaneSize(new Dimension(RtFunctions.IVarGet(__Usual.ToObject(oRE), "Width"), RtFunctions.IVarGet(__Usual.ToObject(oRE), "Height") - 20), 2);
            RestoreUpdate();
        }
        return __Usual._NIL;
    }


    [ClipperCallingConvention(new string[] { })]
    public virtual unsafe bool RestoreView(params __Usual[] _args)
    {
        string cSubSubKey = "";
        string cViewAs = "";
        FabRegistry oReg;

        // The key lies under the current user and holds one subkey per concrete class name, so
        // each window class remembers its own view.
        oReg = new FabRegistry("Software\\\\galteNix\\\\", VOWin32APILibrary.Functions.HKEY_CURRENT_USER);
        cSubSubKey = "Windows\\" + RtFunctions.Symbol2String(RtFunctions.ClassName(this));
        // An empty, missing or unrecognised value returns false and leaves the view unchanged; a
        // recognised value switches the view, and that call saves it again.
        cViewAs = oReg.GetString(cSubSubKey, "ViewAs", "");
        if (cViewAs == "ICONVIEW")
        {
            IconView();
        }
        else if (cViewAs == "SMALLICONVIEW")
        {
            SmallIconView();
        }
        else if (cViewAs == "LISTVIEW")
        {
            SetListViewLayout();
        }
        else if (cViewAs == "TILEVIEW")
        {
            TileView();
        }
        else if (cViewAs == "REPORTVIEW")
        {
            ReportView();
        }
        else
        {
            return false;
        }
        return true;
    }


    [ClipperCallingConvention(new string[] { })]
    public virtual unsafe void SaveView(params __Usual[] _args)
    {
        string cSubSubKey = "";
        FabRegistry oReg;

        oReg = new FabRegistry("Software\\\\galteNix\\\\", VOWin32APILibrary.Functions.HKEY_CURRENT_USER);
        cSubSubKey = "Windows\\" + RtFunctions.Symbol2String(RtFunctions.ClassName(this));
        // Stores the name of the list view's current view, which gives back exactly the strings
        // RestoreView recognises.
        oReg.WriteString(cSubSubKey, "ViewAs", RtFunctions.Symbol2String(oListView.CurrentView));
    }


    [ClipperCallingConvention(new string[] { })]
    public virtual void SelectAll(params __Usual[] _args)
    {
        _SelectAll(true);
    }


    [ClipperCallingConvention(new string[] { })]
    public override __Usual SetFocus(params __Usual[] _args)
    {
        // Focus is sent to the list view instead of the window itself, and the base SetFocus is
        // not called.
        if (!RtFunctions.Empty(oListView))
        {
            oListView.SetFocus();
        }
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void SetListViewLayout(params __Usual[] _args)
    {
        // use this method with caution !!!
        // NOTE: since data in items are objects
        oListView.ViewAs(new __Symbol("LISTVIEW"));
        if (!RtFunctions.Empty(oListView.ContextMenu))
        {
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1106);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1107);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1252);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1108);
            RtFunctions.Send(oListView.ContextMenu, "CheckItem", 1109);
        }
        if (!RtFunctions.Empty(ToolBar))
        {
            RtFunctions.Send(ToolBar, "unClickItem", 1106);
            RtFunctions.Send(ToolBar, "unClickItem", 1107);
            RtFunctions.Send(ToolBar, "unClickItem", 1252);
            RtFunctions.Send(ToolBar, "unClickItem", 1108);
            RtFunctions.Send(ToolBar, "ClickItem", 1109);
        }
        SaveView();
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void SmallIconView(params __Usual[] _args)
    {
        oListView.ViewAs(new __Symbol("SMALLICONVIEW"));
        if (!RtFunctions.Empty(oListView.ContextMenu))
        {
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1106);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1107);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1252);
            RtFunctions.Send(oListView.ContextMenu, "CheckItem", 1108);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1109);
        }
        if (!RtFunctions.Empty(ToolBar))
        {
            RtFunctions.Send(ToolBar, "unClickItem", 1106);
            RtFunctions.Send(ToolBar, "unClickItem", 1107);
            RtFunctions.Send(ToolBar, "unClickItem", 1252);
            RtFunctions.Send(ToolBar, "ClickItem", 1108);
            RtFunctions.Send(ToolBar, "unClickItem", 1109);
        }
        SaveView();
    }



    [ClipperCallingConvention(new string[] { })]
    public virtual void TileView(params __Usual[] _args)
    {
        ListView.ViewAs(new __Symbol("TILEVIEW"));
        if (!RtFunctions.Empty(oListView.ContextMenu))
        {
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1106);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1107);
            RtFunctions.Send(oListView.ContextMenu, "CheckItem", 1252);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1108);
            RtFunctions.Send(oListView.ContextMenu, "UncheckItem", 1109);
        }
        if (!RtFunctions.Empty(ToolBar))
        {
            RtFunctions.Send(ToolBar, "unClickItem", 1106);
            RtFunctions.Send(ToolBar, "unClickItem", 1107);
            RtFunctions.Send(ToolBar, "ClickItem", 1252);
            RtFunctions.Send(ToolBar, "unClickItem", 1108);
            RtFunctions.Send(ToolBar, "unClickItem", 1109);
        }
        SaveView();
    }


    public virtual void DeleteAllColumns()
    {
        // Clears the sort before removing the items and then the columns.
        oListView.RemoveSort();
        oListView.DeleteAll();
        oListView.DeleteAllColumns();
    }

}
