/*
 * Builds a two-pane window for searching consignation equipment. The upper pane holds a
 * ConsignationEquipmentSearchOptionWindow made from this window, the project and the order, and
 * the lower pane holds the inherited list view. Search fills the item list from the project's
 * ConsignationManager for a filter. SetColumns builds the column arrays and adds one column per
 * order status type. Destroy raises DialogClosingEvent before the base teardown.
 */
using galteNix;
using Desktop.Common.Dialogs.Legacy;
using Frontend.Infrastructure.Preferences;
using Languages;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using System;
using VO;
using XSharp;

public class ConsignationEquipmentSearchWindow : ConsignationEquipmentWindow, IVulcanDialog
{
    protected ConsignationEquipmentSearchOptionWindow oOptionWindow;

    /// <summary>
    /// Raised from Destroy with the value 0; null means no listener.
    /// </summary>
    private EventHandler<int> eDialogClosingEvent;

    public virtual EventHandler<int> DialogClosingEvent
    {
        get
        {
            return this.eDialogClosingEvent;
        }
        
        set
        {
            this.eDialogClosingEvent = value;
        }
    }

    /// <summary>
    /// The order goes only to the option window, and the base window gets null in its place.
    /// </summary>
    public ConsignationEquipmentSearchWindow(IntPtr oOwner, Project oProject, Order oOrder) : base(oOwner, oProject, null)
    {
        this.Layout = new Dimension(1, 2);
        this.oListView.OwnerAlignment = 10;
        this.oOptionWindow = new ConsignationEquipmentSearchOptionWindow(new __Usual[] { this, this.oProject, oOrder });
        this.oOptionWindow.OwnerAlignment = 10;
        this.SetPaneClient(new __Usual[] { this.oOptionWindow, 1 });
        this.SetPaneClient(new __Usual[] { this.oListView, 2 });
        this.Size = new Dimension(1000, 600);
        // Size is set first so that CanvasArea reflects the 1000x600 window when the panes are
        // sized. Pane 1 is 250 high and pane 2 gets the rest: a 540-high canvas gives 250 and 290.
        this.SetPaneSize(new Dimension(XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Width"), 250), 1);
        this.SetPaneSize(new Dimension(XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Width"), XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - 250), 2);
        this.Caption = Language.GetLang("LANG_SEARCH_CONSIGNATIONS_UNITS");
        Library_XSharp.Functions.CenterWin(new __Usual[] { this });
    }

    public virtual void Focus()
    {
        this.SetFocus(new __Usual[0]);
    }

    public virtual IntPtr GetHandle()
    {
        return (IntPtr)this.Handle(new __Usual[0]);
    }

    public virtual string GetCaption()
    {
        return this.Caption;
    }

    public override __Usual Destroy(params __Usual[] a)
    {
        // The handler is copied to a local before the null check, so the call uses the listener
        // seen by that check. It runs before base.Destroy.
        EventHandler<int> eventHandler = this.eDialogClosingEvent;
        if (eventHandler != null)
        {
            eventHandler(this, 0);
        }

        return base.Destroy(new __Usual[0]);
    }

    public virtual void Search(ConsignationEquipmentFilter oFilter)
    {
        ConsignationManager consignationManager = (ConsignationManager)this.oProject.ConsignationManager;
        
        // The fetched list replaces the previous results entirely, and the refresh follows so the
        // list shows them.
        base.aItems = consignationManager.GetEquipmentWithFilter(oFilter);
        this.RefreshListView(new __Usual[0]);
        
        // Focus moves to the list only when there are results, so an empty search leaves focus
        // where it was.
        if (!base.Empty)
        {
            this.oListView.SetFocus(new __Usual[0]);
        }
    }

    public override void SetColumns(params __Usual[] args)
    {
        uint i;
        string str = "";

        // The field, name, width and type arrays are matched by position and each holds 27
        // entries. A column added or removed in one must change at the same index in all four. For
        // example, entry 13 is the individ ID field, captioned LANG_INDIVID_ID, with width 10 and
        // type "PI".
        base.aListViewColumFields = new __Array(new __Usual[] { new __Array(new __Usual[] { 2, f._item, "TenderArticleNumber" }), new __Array(new __Usual[] { 2, f._item, "TenderArticleName" }), "BimID", new __Array(new __Usual[] { 2, f._item, "ModelNo" }), new __Array(new __Usual[] { 2, f._item, "Name" }), new __Array(new __Usual[] { 2, f._item, "ModelName" }), new __Array(new __Usual[] { 2, f._item, "Fabricate" }), new __Array(new __Usual[] { 2, f._item, "ManufacturerName" }), new __Array(new __Usual[] { 2, f._room, "RoomFunctionNumber" }), new __Array(new __Usual[] { 2, f._room, "ArcitectNumber" }), new __Array(new __Usual[] { 2, f._room, "UserRoomNumber" }), new __Array(new __Usual[] { 2, f._room, "Name" }), new __Array(new __Usual[] { 2, f._individ, "ID" }), new __Array(new __Usual[] { 2, f._individ, "AlternativID" }), new __Array(new __Usual[] { 2, f._individ, "SerialNo" }), new __Array(new __Usual[] { 2, f._individ, "BarCode" }), new __Array(new __Usual[] { 2, f._individ, "ArticleNo" }), "OrderedQuantity", "Quantity", "Status", "Comment", "FollowUpText", "Owner", new __Array(new __Usual[] { 2, f._order, "No" }), new __Array(new __Usual[] { 2, f._order, "DeliveryDate" }), new __Array(new __Usual[] { 2, f._agreement, "No" }), new __Array(new __Usual[] { 2, f._supplier, "Name" }) });
        // A non-empty alt-id-custom preference replaces the LANG_ALT_ID caption of the
        // alternative-ID column, and a colon is appended in both cases.
        str = Frontend.Infrastructure.Preferences.UserPreferenceServiceExtensions.GetPreferenceValue((this.oProject).AppData, "alt-id-custom");
        __Usual[] langText = new __Usual[] { Language.GetLang("LANG_ARTICLE_NO"), Language.GetLang("LANG_ARTICLE_NAME") + ":", Language.GetLang("LANG_BIM_ID"), Language.GetLang("LANG_SUPPLIER_ARTICLE_NO"), Language.GetLang("LANG_SUPPLIERS_MODEL_NAME"), Language.GetLang("LANG_MODEL") + ":", Language.GetLang("LANG_MANUFACTURE") + ":", Language.GetLang("LANG_MANUFACTURER") + ":", Language.GetLang("LANG_ROOM_FUNC_NO"), Language.GetLang("LANG_ACTUAL_ROOMNUMBER") + ":", Language.GetLang("LANG_USERROOMNO"), Language.GetLang("LANG_NAME") + ":", Language.GetLang("LANG_INDIVID_ID"), (!XSharp.RT.Functions.Empty(str) ? str : Language.GetLang("LANG_ALT_ID")) + ":", Language.GetLang("LANG_SERIAL_NO") + ":", Language.GetLang("LANG_BARCODE") + ":", Language.GetLang("LANG_INDIVID_NO") + ":", Language.GetLang("LANG_ORDERED_QUANTITY"), Language.GetLang("LANG_QUANTITY_RECEIVED"), Language.GetLang("LANG_STATUS"), Language.GetLang("LANG_COMMENT"), Language.GetLang("LANG_FOLLOWUP"), Language.GetLang("LANG_OWNER"), Language.GetLang("LANG_ORDER"), Language.GetLang("LANG_DELIVERYDATE"), Language.GetLang("LANG_AGREEMENT"), Language.GetLang("LANG_SUPPLIER") };
        base.aListViewColumNames = new __Array(langText);
        base.aListViewColumWidth = new __Array(new __Usual[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 8, 8, 10, 10, 10, 7, 7, 7, 7, 10, 10, 7, 7, 7, 7, 7, 7 });
        base.aListViewColumType = new __Array(new __Usual[] { "", "", "", "", "", "", "", "", "", "", "", "", "PI", "", "", "", "", "N", "N", "", "", "", "", "", "", "", "" });
        // Each order status type adds a column after the fixed 27, so three types grow every array
        // to 30 entries.
        __Array array = ((ConsignationManager)this.oProject.ConsignationManager).ConsignationOrderStatusTypes;
        uint num = XSharp.RT.Functions.ALen(array);

        for (i = 1; i <= num; i++)
        {
            // The counter is 1-based and the indexer is read at i - 1. The type's first element is
            // both the field key and the caption prefix: "Open" gives "Open (" plus the LANG_ORDER
            // text plus ")".
            XSharp.RT.Functions.AAdd(base.aListViewColumFields, new __Array(new __Usual[] { 1, f._getorderstatus, ((IIndexer)array[(int)i - 1])[0] }));
            XSharp.RT.Functions.AAdd(base.aListViewColumNames, ((IIndexer)array[(int)i - 1])[0] + " (" + Language.GetLang("LANG_ORDER") + ")");
            XSharp.RT.Functions.AAdd(base.aListViewColumType, "C");
            XSharp.RT.Functions.AAdd(base.aListViewColumWidth, 12);
        }
    }

    public override __Usual Show(params __Usual[] args)
    {
        int count = args != null ? args.Length : 0;
        __Usual n = count >= 1 ? args[0] : __Usual._NIL;
        __Usual p = count >= 2 ? args[1] : __Usual._NIL;
        base.Show(new __Usual[] { n, p });
        // Focus goes to the option pane after showing, so the filter controls take the keyboard
        // first.
        this.oOptionWindow.SetFocus(new __Usual[0]);

        return __Usual._NIL;
    }
}
