/*
 * Lists the rooms where the article or offered article of the selected row occurs within the
 * tender group of the article pane. Each room shows its function number, name, equipment list, net
 * quantity and priority. Delete is overridden to do nothing. Opening a row, or the context menu's
 * quantity item, opens the room's article quantity window through RoomManager, and only for
 * occurrences that have a ListType.
 */
using XSharp;
using Torvoza.Galtenix.Classes;
using RT = XSharp.RT.Functions;

/// <summary>
/// The TenderGroupOIRWin class.
/// </summary>
public class TenderGroupOIRWin : PurchaseOccurrenceInRoomWindow
{
    /// <summary>
    /// Used both to build the context menu and in MenuInit to enable or disable that entry.
    /// </summary>
    private const int IDM_OIR_QUANTITY_EDIT = 1076;

    protected RoomManager oManager;

    /// <summary>
    /// TenderGroupOIRWin(oOwner, oProject, oListType): the rooms the article of the selected
    /// tender group row occurs in, with the quantity and priority of each.
    /// </summary>
    public TenderGroupOIRWin(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
        : base(oOwner, oProject, oListType)
    {
        var symRoom = new __Symbol("ROOM");
        this.oManager = (RoomManager)this.oProject.RoomManager;
        // Five parallel entries per array, one per column, set before BuildListView.
        aListViewColumFields = new __Array(new __Usual[] {
            new __Array(new __Usual[] { 2, symRoom, "RoomFunctionNumber" }), new __Array(new __Usual[] { 2, symRoom, "Name" }),
            "EquipmentListName", "NetQuantity", "Priority" });
        aListViewColumNames = new __Array(new __Usual[] {
            Languages.Language.GetLang("LANG_ROOM_FUNC_NO") + ":", Languages.Language.GetLang("LANG_NAME") + ":", Languages.Language.GetLang("LANG_EQUIPMENT_LIST") + ":",
            Languages.Language.GetLang("LANG_QUANTITY") + ":", Languages.Language.GetLang("LANG_PRIORITY") + ":" });
        aListViewColumWidth = new __Array(new __Usual[] { 10, 20, 12, 9, 9 });
        aListViewColumType = new __Array(new __Usual[] { "", "", "", "I", "" });
        BuildListView();
        oListView.ContextMenu = new ContextMenu(new __Array(new __Usual[] { IDM_OIR_QUANTITY_EDIT }), oProject, 4, 1);
    }

    /// <summary>
    /// Overridden with an empty body, so Delete does nothing in this pane.
    /// </summary>
    public override void Delete(params __Usual[] a)
    {
    }

    /// <summary>
    /// Ignores oItem and acts on the current selection. It opens only when the selection is a
    /// RoomArticleOccurrence with a ListType, the same test MenuInit uses to enable the menu entry.
    /// </summary>
    public override void DoOpen(DBRecord oItem)
    {
        if (this.GetSelectedDBRecord() is RoomArticleOccurrence)
        {
            if (!RT.Empty(((RoomArticleOccurrence)this.GetSelectedDBRecord()).ListType))
            {
                this.OpenRoomArticleQuantityWindow();
            }
        }
    }

    /// <summary>
    /// Reads the article pane's Item as a TenderGroup and passes its ID to the article's or offered
    /// article's OccurrencesInRoom. Any other item type gives an empty array.
    /// </summary>
    public override __Array GetOccurrenceObjectsFromItem(DBItem oItem)
    {
        __Array aOccs;
        TenderGroup oTenderGroup;
        //
        oTenderGroup = (TenderGroup)this.oArticleWin.Item;
        aOccs = new __Array(new __Usual[0]);
        if (oItem is Article)
        {
            aOccs = ((Article)oItem).OccurrencesInRoom(oTenderGroup.ID, null);
        }
        else if (oItem is OfferedArticle)
        {
            aOccs = ((OfferedArticle)oItem).OccurrencesInRoom(oTenderGroup.ID);
        }
        //
        return aOccs;
    }

    /// <summary>
    /// Takes the Menu from the event's instance variable. If the selection is not a
    /// RoomArticleOccurrence, the entry's state is left unchanged. Always returns NIL.
    /// </summary>
    public override __Usual MenuInit(params __Usual[] a)
    {
        __Usual oMenuInitEvent = (a == null || a.Length < 1) ? __Usual._NIL : a[0];
        if (!RT.Empty(oMenuInitEvent))
        {
            _Menu oMenu;
            oMenu = (_Menu)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oMenuInitEvent), "Menu"));
            if (this.GetSelectedDBRecord() is RoomArticleOccurrence)
            {
                if (RT.Empty(((RoomArticleOccurrence)this.GetSelectedDBRecord()).ListType))
                {
                    oMenu.DisableItem(IDM_OIR_QUANTITY_EDIT);
                }
                else
                {
                    oMenu.EnableItem(IDM_OIR_QUANTITY_EDIT);
                }
            }
        }
        return __Usual._NIL;
    }

    /// <summary>
    /// Returns without opening anything when there is no selection or the occurrence has no Room.
    /// Otherwise the room is loaded and handed to RoomManager with the occurrence's ListType.
    /// </summary>
    public override void OpenRoomArticleQuantityWindow(params __Usual[] a)
    {
        RoomArticleOccurrence oOcc;
        oOcc = (RoomArticleOccurrence)this.GetSelectedDBRecord();
        //
        if (RT.Empty(oOcc))
        {
            return;
        }
        if (RT.Empty(oOcc.Room))
        {
            return;
        }
        oOcc.Room.Load(null);
        this.oManager.OpenRoomArticleQuantityWindow(oOcc.Room, this, oOcc.ListType, false);
    }
}
