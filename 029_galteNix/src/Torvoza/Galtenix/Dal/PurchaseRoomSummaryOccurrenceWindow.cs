namespace Torvoza.Galtenix.Dal;

using Languages;
using XSharp;
using System;
using System.Collections.Generic;
using global::Desktop.Common.Dialogs.Legacy;
using Classes;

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
        // The summary window loads the room the occurrence is in, not the occurrence itself.
        oPurchaseRoomSummaryOccurrenceWindow.Load(oOccurrence.OccursIn, false);

        return oPurchaseRoomSummaryOccurrenceWindow;
    }

    public virtual void Start(Project oProject, Occurrence oOccurrence)
    {
        this.oProject = oProject;
        this.oOccurrence = oOccurrence;

        // The dialog service calls BuildWindow, which reads the fields set just above.
        VulcanDialogService.ShowDialog(BuildWindow);
    }
}

public class PurchaseRoomSummaryOccurrenceWindow : PurchaseOccurrenceInRoomWindow, IVulcanDialog
{
    private EventHandler<int>? eDialogClosingEvent;
    public virtual EventHandler<int>? DialogClosingEvent { get => eDialogClosingEvent; set => eDialogClosingEvent = value; }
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
        return (string)this.Caption;
    }

    public override __Usual Destroy(params __Usual[] a)
    {
        // Owners are told of the close before the window is destroyed.
        eDialogClosingEvent?.Invoke(this, 0);

        return base.Destroy();
    }

    public override void Delete(params __Usual[] a)
    {
        // Deleting is disabled in the summary view.
        return;
    }

    public override __Array GetOccurrenceObjectsFromItem(DBItem oItem)
    {
        return ((Room)oItem).PurhcaseSummaryOccurrence();
    }

    public override bool Load(DBItem oItem, bool lForceReload)
    {
        Room oRoom = (Room)oItem;

        this.Caption = Language.GetLang("LANG_EQUIPMENT_PURCHASE") + ": " + oRoom.RoomFunctionNumber;
        if (!oRoom.ArcitectNumber.Empty())
            this.Caption += "/" + oRoom.ArcitectNumber;
        if (!oRoom.UserRoomNumber.Empty())
            this.Caption += "/" + oRoom.UserRoomNumber;
        this.Caption += " - " + oRoom.Name;
        return base.Load(oItem, lForceReload);
    }

}
