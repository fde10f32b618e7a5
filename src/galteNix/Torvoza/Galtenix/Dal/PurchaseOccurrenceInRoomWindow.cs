/*
 * Lists the occurrences held by either a room or an offered article and offers actions on the
 * selected one: a purchase summary of its room, the room's article quantity window, or its log.
 * Load gets the rows through the overridable GetOccurrenceObjectsFromItem, which subclasses
 * replace to list other record sets. The ArticleWin setter links a
 * PurchaseArticleOccurrenceWindow, and UpdateAggregated asks it to reload its selected row after
 * changes here.
 */
using Torvoza.Galtenix.Dal;

using XSharp;
using Languages;
using Torvoza.Galtenix.Classes;
using Functions = Library_XSharp.Functions;


public class PurchaseOccurrenceInRoomWindow : PurchaseOccurrenceWindow
{
    protected PurchaseArticleOccurrenceWindow oArticleWin = null!;
    public virtual PurchaseArticleOccurrenceWindow ArticleWin { set { oArticleWin = value; } }

    /// <summary>The subclasses set their columns and build the list view.</summary>
    public PurchaseOccurrenceInRoomWindow(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
        : base(__Usual.ToObject(oOwner), (Project)__Usual.ToObject(oProject))
    {
    }

    public override void Delete(params __Usual[] a)
    {
        // Runs the confirmed delete from PurchaseOccurrenceWindow first. If the window is empty
        // afterwards and the owner has a reload method, the owner is asked to reload.
        base.Delete();

        if (Empty && Owner.IsMethod(f._reload))
            Owner.Send(f._reload);
    }

    public virtual __Array GetOccurrenceObjectsFromItem(DBItem oItem)
    {
        // A room gives its own occurrences; any other record is cast to OfferedArticle.
        return oItem.IsInstanceOfUsual(f._room) ?
            ((Room)oItem).Occurrences :
            ((OfferedArticle)oItem).Occurrences;
    }

    public override bool Load(DBItem oItem, bool lForceReload)
    {
        Functions.ShowWaitCursor();
        // A null item clears the list but leaves the previous oItem in place. Unlike the base
        // Load, a repeated item is always reloaded and lForceReload is not read.
        if (oItem == null)
        {
            aItems = new __Array();
            this.RefreshListView();
            Functions.ShowNormalCursor();
            return true;
        }
        this.oItem = oItem;
        aItems = GetOccurrenceObjectsFromItem(oItem);
        this.RefreshListView();
        Functions.ShowNormalCursor();
        return true;
    }

    public virtual void OpenPurchaseSummaryOccurrenceWindow(params __Usual[] a)
    {
        Occurrence oOccurrence = (Occurrence)GetSelectedDBRecord();
        if (!oOccurrence.Empty())
        {
            Functions.ShowWaitCursor();
            // The summary dialog opens for the selected occurrence, which needs a row to be
            // selected.
            new PurchaseRoomSummaryOccurrenceWindowStarter().Start(oProject, oOccurrence);
            Functions.ShowNormalCursor();
        }
    }

    public virtual void OpenRoomArticleQuantityWindow(params __Usual[] a)
    {
        PurchaseOccurrence oPurchaseOccurrence = (PurchaseOccurrence)GetSelectedDBRecord();
        if (!oPurchaseOccurrence.Empty() && !oPurchaseOccurrence.Room.Empty())
        {
            // The room is loaded before the call so the quantity window gets current data. This
            // window is passed along with the occurrence's list type.
            oPurchaseOccurrence.Room.Load(null);
            // The project holds its room manager as a plain Manager, so the call is late-bound.
            XSharp.RT.Functions.Send(oProject.RoomManager, "OpenRoomArticleQuantityWindow", oPurchaseOccurrence.Room,
                this, new __Usual(oPurchaseOccurrence.ListType), false);
        }
    }

    public virtual void ShowLog(params __Usual[] a)
    {
        PurchaseOccurrence oPurchaseOccurrence = (PurchaseOccurrence)GetSelectedDBRecord();

        if (oPurchaseOccurrence.Empty())
            return;

        new LogViewWindowItemStarter().Start(oProject, "ENUM_LOG_VIEW_TYPE_PURCHASE_OCCURRENCE", oPurchaseOccurrence);
    }

    public virtual void UpdateAggregated(params __Usual[] a)
    {
        // Needs ArticleWin to be set first, since oArticleWin is not checked here.
        oArticleWin.ReloadSelectedItem();
    }

}
