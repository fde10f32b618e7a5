using XSharp;
using Torvoza.Galtenix.Classes;
using RT = XSharp.RT.Functions;

/// <summary>
/// The TenderGroupOIRWin class.
/// </summary>
public class TenderGroupOIRWin : PurchaseOccurrenceInRoomWindow
{
    private const int IDM_OIR_QUANTITY_EDIT = 1076;

    protected RoomManager oManager;

    /// <summary>
    /// Deletion does nothing in this window.
    /// </summary>
    public override void Delete(params __Usual[] a)
    {
    }

    public override void DoOpen(DBRecord oItem)
    {
        // Quantity editing opens only for a room article occurrence that has a list type. MenuInit
        // applies the same rule to the menu item.
        if (this.GetSelectedDBRecord() is RoomArticleOccurrence)
        {
            if (!RT.Empty(((RoomArticleOccurrence)this.GetSelectedDBRecord()).ListType))
            {
                this.OpenRoomArticleQuantityWindow();
            }
        }
    }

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

    public override __Usual MenuInit(params __Usual[] a)
    {
        __Usual oMenuInitEvent = (a == null || a.Length < 1) ? __Usual._NIL : a[0];
        if (!RT.Empty(oMenuInitEvent))
        {
            _Menu oMenu;
            oMenu = (_Menu)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oMenuInitEvent), "Menu"));
            // The menu item changes state only when the selection is a room article occurrence.
            // Otherwise it keeps its previous state.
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
        // The room is loaded before it is handed to the room manager.
        oOcc.Room.Load(null);
        this.oManager.OpenRoomArticleQuantityWindow(oOcc.Room, this, oOcc.ListType, false);
    }
}
