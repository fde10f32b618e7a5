/*
 * Opens a dialog that shows the purchase quantities for the room where a chosen occurrence lies.
 * Start stores the project and occurrence and hands BuildWindow to VulcanDialogService.ShowDialog.
 * BuildWindow reads those two fields, so Start must set them before the service calls it. The
 * window is a PurchaseOccurrenceInRoomWindow that implements IVulcanDialog, lists the room's
 * summary occurrences in eleven columns, and raises DialogClosingEvent when destroyed.
 */
using Torvoza.Galtenix.Dal;

using Languages;
using XSharp;
using System;
using System.Collections.Generic;
using global::Desktop.Common.Dialogs.Legacy;
using Torvoza.Galtenix.Classes;

public class PurchaseRoomSummaryOccurrenceWindowStarter
{
    protected Project oProject = null!;
    protected Occurrence oOccurrence = null!;

    public virtual IVulcanDialog BuildWindow(nint oParentPointer, IEnumerable<object> oDialogParams)
    {
        var oPurchaseRoomSummaryOccurrenceWindow = new PurchaseRoomSummaryOccurrenceWindow(oParentPointer, oProject)
        {
            Size = new VO.Dimension(920, 400)
        };
        // OccursIn is handed to Load, which casts it to Room, so the occurrence must lie in a
        // room.
        oPurchaseRoomSummaryOccurrenceWindow.Load(oOccurrence.OccursIn, false);

        return oPurchaseRoomSummaryOccurrenceWindow;
    }

    public virtual void Start(Project oProject, Occurrence oOccurrence)
    {
        this.oProject = oProject;
        this.oOccurrence = oOccurrence;

        VulcanDialogService.ShowDialog(BuildWindow);
    }
}

public class PurchaseRoomSummaryOccurrenceWindow : PurchaseOccurrenceInRoomWindow, IVulcanDialog
{
    /// <summary>
    /// Invoked with 0 when the window is destroyed.
    /// </summary>
    private EventHandler<int>? eDialogClosingEvent;
    public virtual EventHandler<int>? DialogClosingEvent { get => eDialogClosingEvent; set => eDialogClosingEvent = value; }

    /// <summary>The purchase state of the room's equipment: planned to received quantity, one row an article.</summary>
    public PurchaseRoomSummaryOccurrenceWindow(nint oParentPointer, Project oProject)
        : base(oParentPointer, new __Usual(oProject), null!)
    {
        // The first two columns read article number and name through this symbol; the other nine
        // are fields of the row itself.
        var symPlanned = new __Symbol("PLANNEDARTICLE");
        aListViewColumFields = new __Array(new __Usual[] {
            new __Array(new __Usual[] { 2, symPlanned, "ArticleNumber" }), new __Array(new __Usual[] { 2, symPlanned, "Name" }),
            "PlannedQuantity", "WasPlannedQuantity", "TenderQuantity", "TenderQuantityOption", "AgreedQuantity", "AgreedQuantityOption",
            "OrderedQuantity", "AdditionOrderedQuantity", "ReceivedQuantity" });
        aListViewColumNames = new __Array(new __Usual[] {
            Language.GetLang("LANG_ARTICLE_NO") + ":", Language.GetLang("LANG_NAME") + ":", Language.GetLang("LANG_PLANNED") + ":",
            Language.GetLang("LANG_WAS_PLANNED") + ":", Language.GetLang("LANG_TENDER") + ":", Language.GetLang("LANG_QUANTITY_OPTION") + ":",
            Language.GetLang("LANG_AGREED") + ":", Language.GetLang("LANG_AGREED_OPTION") + ":", Language.GetLang("LANG_ORDERED") + ":",
            Language.GetLang("LANG_ADDITION_ORDER") + ":", Language.GetLang("LANG_RECEIVED") + ":" });
        // Fields, captions, widths and types each hold eleven entries, one per column in the same
        // order.
        aListViewColumWidth = new __Array(new __Usual[] { 10, 20, 8, 8, 8, 8, 8, 8, 8, 8, 8 });
        aListViewColumType = new __Array(new __Usual[] { "", "", "", "", "", "", "", "", "", "", "" });
        BuildListView();
    }
    public virtual void Focus()
    {
        this.SetFocus();
    }

    public virtual unsafe nint GetHandle()
    {
        return (nint)this.Handle();
    }

    public virtual string GetCaption()
    {
        return this.Caption;
    }

    public override __Usual Destroy(params __Usual[] a)
    {
        // The closing handler runs before the base destroy, while the window still exists.
        eDialogClosingEvent?.Invoke(this, 0);

        return base.Destroy();
    }

    public override void Delete(params __Usual[] a)
    {
        // Deletion does nothing in this read-only summary.
        return;
    }

    public override __Array GetOccurrenceObjectsFromItem(DBItem oItem)
    {
        return ((Room)oItem).PurhcaseSummaryOccurrence();
    }

    public override bool Load(DBItem oItem, bool lForceReload)
    {
        Room oRoom = (Room)oItem;

        // Builds for example "<text>: A1/101 - Office" from function number A1, architect number
        // 101, an empty user room number and the name Office; empty numbers are left out together
        // with their slash.
        this.Caption = Language.GetLang("LANG_EQUIPMENT_PURCHASE") + ": " + oRoom.RoomFunctionNumber;
        if (!oRoom.ArcitectNumber.Empty())
            this.Caption += "/" + oRoom.ArcitectNumber;
        if (!oRoom.UserRoomNumber.Empty())
            this.Caption += "/" + oRoom.UserRoomNumber;
        this.Caption += " - " + oRoom.Name;
        // The inherited Load then lists the rows through the GetOccurrenceObjectsFromItem override
        // above.
        return base.Load(oItem, lForceReload);
    }

}
