/*
 * Shows consignation orders in a split window, with the order list in one pane and an editor tab
 * window for the selected order in the other, under a search box and an exact-match checkbox. The
 * constructor builds the menu, the item factory and the list columns (six fixed ones plus one per
 * order status type), then builds and fills the list. Show reads a per-class registry flag to
 * choose a side-by-side or stacked layout, and Close writes that flag back from the current
 * Layout. Selecting a row loads that order into the editor, and an order SAVE notification
 * refreshes its row. MenuCommand maps menu ids to focus moves, tab switching, save, search, log
 * and layout toggling.
 */
#pragma warning disable 1591
using XSharp;
using Torvoza.Galtenix.Classes;

public class ConsignationViewWindow : ConsignationOrderListWindow
{
    /// <summary>
    /// Menu ids that MenuCommand compares against the event's ItemId; only the last four are
    /// appended to this window's own menu in the constructor.
    /// </summary>
    private const int MenuTabFocus = 1123;
    private const int MenuOverviewFocus = 1124;
    private const int MenuNextTab = 1091;
    private const int MenuPreviousTab = 1092;
    private const int MenuSearchFocus = 1256;
    private const int MenuSave = 1258;
    private const int MenuSearchConsignationEquipment = 1257;
    private const int MenuViewLog = 3004;
    private const int MenuSwitchView = 1303;

    /// <summary>
    /// Editor pane that receives the selected order; it is pane 2 in both layouts.
    /// </summary>
    protected ConsignationTabWindow oTabWindow;
    protected VO.ComboBox oSearchCB;
    protected SearchSingleLineEdit oSearchSLE;
    /// <summary>
    /// Exact-match checkbox; Search passes its Value to SetFilter as the third argument.
    /// </summary>
    protected VO.CheckBox oCB;

    /// <summary>
    /// ConsignationViewWindow(oOwner, oProject): the locked orders (ConsignationOrderLevelItemFactory)
    /// beside or above the editor of the selected order, with the search bar (Search) over them;
    /// Show brings back the layout Close stored.
    /// </summary>
    public ConsignationViewWindow(__Usual oOwner, Project oProject) : base(__Usual.ToObject(oOwner), oProject)
    {
        this.Caption = Languages.Language.GetLang("LANG_CONSIGNATION");
        _Menu oMenu = new _Menu(new __Usual(oProject), 7);
        // The window's own commands, which MenuCommand runs by their ids.
        foreach (int nAID in new[] { MenuSave, MenuSearchConsignationEquipment, MenuViewLog, MenuSwitchView })
        {
            oMenu.AppendItem(nAID);
            oMenu.EnableItem(nAID);
        }
        this.Menu = oMenu;
        this.oFactory = new ConsignationOrderLevelItemFactory(oProject);
        oTabWindow = new ConsignationTabWindow(this, oProject);
        oSearchSLE = new SearchSingleLineEdit(this, -1, new VO.Point(0, 0), new VO.Dimension(150, 20));
        oCB = new VO.CheckBox(this, -1, new VO.Point(155, 0), new VO.Dimension(80, 20), Languages.Language.GetLang("LANG_EXACT"));
        // Order columns, then one column per order status type (Order.GetStatus of the type).
        this.aListViewColumFields = new __Array(new __Usual[] { "No", "Name", new __Array(new __Usual[] { 2, new __Symbol("Agreement"), "No" }), "DeliveryDate", "ConfirmedDeliveryDate", "ReceivedDate" });
        this.aListViewColumNames = new __Array(new __Usual[] { Languages.Language.GetLang("LANG_ORDER"), Languages.Language.GetLang("LANG_NAME"), Languages.Language.GetLang("LANG_AGREEMENT"), Languages.Language.GetLang("LANG_DELIVERYDATE"), Languages.Language.GetLang("LANG_CONFIRMED_DELIVERY_DATE"), Languages.Language.GetLang("LANG_RECEIVED_DATE") });
        this.aListViewColumWidth = new __Array(new __Usual[] { 8, 15, 8, 10, 10, 10 });
        // "D" marks the three date columns; each status column added below is typed "C".
        this.aListViewColumType = new __Array(new __Usual[] { "", "", "", "D", "D", "D" });
        __Array aStatusTypes = ((ConsignationManager)oProject.ConsignationManager).ConsignationOrderStatusTypes;
        // ALen is 1-based, hence i - 1 into the array; element [0] of each status type is both the
        // GetStatus argument and the header, so three status types give 6 + 3 = 9 columns, and an
        // empty array adds none.
        for (int i = 1; i <= (int)XSharp.RT.Functions.ALen(aStatusTypes); i++)
        {
            XSharp.RT.Functions.AAdd(this.aListViewColumFields, new __Array(new __Usual[] { 1, new __Symbol("GetStatus"), ((__Array)aStatusTypes[i - 1])[0] }));
            XSharp.RT.Functions.AAdd(this.aListViewColumNames, ((__Array)aStatusTypes[i - 1])[0]);
            XSharp.RT.Functions.AAdd(this.aListViewColumWidth, 10);
            XSharp.RT.Functions.AAdd(this.aListViewColumType, "C");
        }
        // All four column arrays must be complete and equal in length before BuildListView, and
        // the list must exist before RefreshListView fills it.
        this.BuildListView();
        this.RefreshListView();
    }

    /// <summary>
    /// Lays out the list and the editor as Close stored it (side by side unless stacked was
    /// stored), then shows the window.
    /// </summary>
    public override __Usual Show(params __Usual[] args)
    {
        // Same HKEY_CURRENT_USER path and value name as Close, keyed by class name, so each window
        // class keeps its own layout.
        FabRegistry oGaltenixReg = new FabRegistry("Software\\\\galteNix\\\\", VOWin32APILibrary.Functions.HKEY_CURRENT_USER);
        string cClass = "Windows\\" + XSharp.RT.Functions.Symbol2String(XSharp.RT.Functions.ClassName(this));
        // Default 1 means that with no stored value the window opens side by side.
        if (oGaltenixReg.GetInt(cClass, "ShowLeft", 1) == 0)
        {
            this.ShowAbove();
        }
        else
        {
            this.ShowLeft();
        }
        return base.Show(args);
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oE" })]
    public override unsafe __Usual Close(params __Usual[] args)
    {
        __Usual oEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
        string cClass;
        FabRegistry oGaltenixReg;
        oGaltenixReg = new FabRegistry("Software\\\\galteNix\\\\", VOWin32APILibrary.Functions.HKEY_CURRENT_USER);

        cClass = "Windows\\" + XSharp.RT.Functions.Symbol2String(XSharp.RT.Functions.ClassName(this));
        // A Layout width of 2 is the two-column layout that ShowLeft sets, stored as 1; the
        // stacked layout is stored as 0, which Show turns back into ShowAbove.
        oGaltenixReg.WriteInt(cClass, "ShowLeft", XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.Layout), "Width") == 2 ? 1 : 0);
        return base.Close(oEvent);
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public override void Delete(params __Usual[] args)
    {
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
    public override __Usual ListViewSelectionChanged(params __Usual[] args)
    {
        __Usual oEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
        DBRecord dbRecord;
        // The base handler runs first; the wait cursor covers only the editor reload.
        base.ListViewSelectionChanged(oEvent);
        Library_XSharp.Functions.ShowWaitCursor();
        dbRecord = this.GetSelectedDBRecord();
        if (dbRecord != null)
        {
            // The editor gets QueryClose before Load replaces its current order; when no row is
            // selected, the editor keeps what it shows.
            oTabWindow.QueryClose();
            oTabWindow.Load(new __Usual(dbRecord), false);
        }
        Library_XSharp.Functions.ShowNormalCursor();
        return __Usual._NIL;
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
    public override __Usual MenuCommand(params __Usual[] args)
    {
        __Usual oEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
        __Usual itemId;
        // The base handler sees every command first; ids not matched below are left to it alone.
        base.MenuCommand(oEvent);
        itemId = XSharp.RT.Functions.IVarGet(__Usual.ToObject(oEvent), "ItemId");
        if (itemId == MenuTabFocus)
        {
            oTabWindow.TabControl.SetFocus();
        }
        else if (itemId == MenuOverviewFocus)
        {
            this.oListView.SetFocus();
        }
        else if (itemId == MenuNextTab)
        {
            // true moves to the next tab, false (the previous-tab id) moves back.
            oTabWindow.SelectNextTab(true);
        }
        else if (itemId == MenuPreviousTab)
        {
            oTabWindow.SelectNextTab(false);
        }
        else if (itemId == MenuSearchFocus)
        {
            oSearchSLE.SetFocus();
        }
        else if (itemId == MenuSave)
        {
            oTabWindow.Save();
        }
        else if (itemId == MenuSearchConsignationEquipment)
        {
            this.SearchConsignationEquipment();
        }
        else if (itemId == MenuViewLog)
        {
            this.ShowConsignationLog();
        }
        else if (itemId == MenuSwitchView)
        {
            this.SwitchView();
        }
        return __Usual._NIL;
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "sEvent", "oItem" })]
    public virtual __Usual Notify(params __Usual[] args)
    {
        int count = args != null ? args.Length : 0;
        __Usual sEvent = count >= 1 ? args[0] : __Usual._NIL;
        __Usual oItem = count >= 2 ? args[1] : __Usual._NIL;
        DBRecord oDBRecord;
        // Only a SAVE event carrying an ORDER instance refreshes that order's row, passing NOFOCUS
        // to _UpdateItem; every other event is ignored.
        if (XSharp.RT.Functions.IsInstanceOfUsual(oItem, "ORDER") && (__Symbol)sEvent == new __Symbol("SAVE"))
        {
            oDBRecord = (DBRecord)__Usual.ToObject(oItem);
            this._UpdateItem(oDBRecord, new __Symbol("NOFOCUS"));
        }
        return __Usual._NIL;
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
    public override __Usual QueryClose(params __Usual[] args)
    {
        __Usual oEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
        // The editor's answer is not used; closing is always allowed because this returns true.
        oTabWindow.QueryClose(oEvent);
        return true;
    }

    public virtual void Search(string cSearch)
    {
        ConsignationOrderLevelItemFactory oFactory;
        __Array cFields;

        // These five field names go to SetFilter with the search text and the exact checkbox
        // value; the list is then rebuilt from the filtered factory.
        cFields = new __Array(new __Usual[] { "o.no", "o.name", "a.no", "a.name", "s.name" });
        oFactory = (ConsignationOrderLevelItemFactory)this.oFactory;
        oFactory.SetFilter(cFields, cSearch, oCB.Value);
        this.RefreshListView();
        // When nothing matches, the editor is loaded with NIL so it stops showing an order that is
        // no longer listed.
        if (this.Empty)
        {
            oTabWindow.Load(__Usual._NIL, true);
        }
        this.oListView.SetFocus();
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void SearchConsignationEquipment(params __Usual[] args)
    {
        Order oOrder;
        ConsignationEquipmentSearchWindowStarter oStarter;

        // The cast yields null when no row is selected, and that null is passed on to the starter
        // unchanged.
        oOrder = (Order)this.GetSelectedDBRecord();
        oStarter = new ConsignationEquipmentSearchWindowStarter();
        oStarter.Start(this.oProject, oOrder);
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual unsafe void ShowAbove(params __Usual[] args)
    {
        // Repainting is locked while the panes are reassigned and resized, then released by
        // passing null.
        VOWin32APILibrary.Functions.LockWindowUpdate(this.Handle());
        // One column by two rows puts the list in pane 1 on top and the editor in pane 2 below.
        this.Layout = new __Usual(new VO.Dimension(1, 2));
        this.SetPaneClient(new __Usual(oListView), 1);
        this.SetPaneClient(new __Usual(oTabWindow), 2);
        // The list takes the full width and the canvas height minus 520; a 900-pixel-high canvas
        // gives a 380-pixel list, with the rest going to the editor.
        this.SetPaneSize(new __Usual(new VO.Dimension(XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Width"), XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - 520)), 1); // Editwindow height.
        VOWin32APILibrary.Functions.LockWindowUpdate(null);
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void ShowConsignationLog(params __Usual[] args)
    {
        Order dbOrder;
        LogViewWindowItemStarter oWindowStarter;
        dbOrder = (Order)this.GetSelectedDBRecord();
        // A log needs an order, so with no selection the user is told to choose one and no viewer
        // opens.
        if (dbOrder == null)
        {
            Library_XSharp.Functions.InformationBox(Languages.Language.GetLang("LANG_LOG"), Languages.Language.GetLang("LANG_MUST_CHOOSE_ORDER"), this);
            return;
        }
        oWindowStarter = new LogViewWindowItemStarter();
        // The selected order is passed to the log viewer with the purchase log view type.
        oWindowStarter.Start(this.oProject, "ENUM_LOG_VIEW_TYPE_PURCHASE", dbOrder);
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual unsafe void ShowLeft(params __Usual[] args)
    {
        VOWin32APILibrary.Functions.LockWindowUpdate(this.Handle());
        // Two columns by one row puts the list on the left and the editor on the right; Close
        // detects this layout by its width of 2.
        this.Layout = new __Usual(new VO.Dimension(2, 1));
        this.SetPaneClient(new __Usual(oListView), 1);
        this.SetPaneClient(new __Usual(oTabWindow), 2);
        // The list gets the canvas width minus 600; a 1400-pixel-wide canvas gives an 800-pixel
        // list, leaving 600 for the editor.
        this.SetPaneSize(new __Usual(new VO.Dimension(XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Width") - 600, XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Height"))), 1); // Editwindow width.
        VOWin32APILibrary.Functions.LockWindowUpdate(null);
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void SwitchView(params __Usual[] args)
    {
        // Toggles between the layouts: side by side switches to stacked, and any other layout
        // switches to side by side; Close then stores whichever layout is current.
        if (XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.Layout), "Width") == 2)
        {
            this.ShowAbove();
        }
        else
        {
            this.ShowLeft();
        }
    }
}
