/*
 * Shows a consignation order in tabs. Load passes the item to the base window and sets a 32x32
 * header icon by the kind of order. Notify passes each event up to the owner, then retitles the
 * heading when the item is an Order.
 */
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;

public class ConsignationTabWindow : PurchaseTabWindow
{
    /// <summary>
    /// ConsignationTabWindow(oOwner, oProject): the order's articles with their equipment in rooms
    /// (CONSIGNATIONOCCURRENCESPLITWINDOW), then the dynamic tabs of the selected order placed on "order" and on
    /// "consignation_order", filled through the ConsignationFieldDataManager (which reads both); read-only above Write
    /// consignation rights.
    /// </summary>
    public ConsignationTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.oFieldDataManager = new ConsignationFieldDataManager(oProject);
        this.oTabControl.AppendTab(f._consignationoccurrencesplitwindow, Languages.Language.GetLang("LANG_ARTICLES"), new ConsignationOccurrenceSplitWindow(this.oTabControl, oProject), 0);
        this.AppendDynamicTabs("order", 7, (int)Domain.PermissionLevel.Write);
        this.AppendDynamicTabs("consignation_order", 7, (int)Domain.PermissionLevel.Write);
    }

    public override bool Load(params __Usual[] args)
    {
        int count = args != null ? args.Length : 0;
        __Usual oItem = count >= 1 ? args[0] : __Usual._NIL;
        __Usual lForceReload = count >= 2 ? args[1] : __Usual._NIL;
        bool flag;

        // An empty item counts as a successful load: base.Load is not called and the icon stays as
        // it was.
        if (XSharp.RT.Functions.Empty(oItem))
        {
            flag = true;
        }
        else
        {
            flag = base.Load(new __Usual[] { oItem, lForceReload });
            FixedIcon fixedIcon = this.oFixedIcon;
            __Usual resource;

            // Addition orders get the IDT_ADDORDER icon resource, and any other item gets
            // IDT_ORDER.
            if (!XSharp.RT.Functions.IsInstanceOfUsual(oItem, f._additionorder))
            {
                resource = new Resource_IDT_ORDER(new __Usual[0]);
            }
            else
            {
                resource = new Resource_IDT_ADDORDER(new __Usual[0]);
            }

            fixedIcon.SetIcon(new __Usual[] { new Icon(new __Usual[] { resource, __Usual._NIL, 32, 32 }) });
        }

        return flag;
    }

    public override __Usual Notify(params __Usual[] args)
    {
        int count = args != null ? args.Length : 0;
        __Usual sEvent = count >= 1 ? args[0] : __Usual._NIL;
        __Usual oItem = count >= 2 ? args[1] : __Usual._NIL;

        // The event is forwarded only when the owner has a Notify method. Forwarding happens
        // before the heading update, so the owner sees the event first.
        if (XSharp.RT.Functions.IsMethod(__Usual.ToObject(this.Owner), f._notify))
        {
            XSharp.RT.Functions.Send(this.Owner, f._notify, new __Usual[] { sEvent, oItem });
        }

        // Non-Order items leave the heading unchanged. An Order sets it to its type text and
        // label, so TypeText "Order" with Label "12" gives "Order: 12".
        if (!XSharp.RT.Functions.Empty(oItem) && XSharp.RT.Functions.IsInstanceOf(__Usual.ToObject(oItem), f._order))
        {
            Order objectValue = (Order)__Usual.ToObject(oItem);
            this.oHeading.TextValue = objectValue.TypeText + ": " + objectValue.Label;
        }

        return __Usual._NIL;
    }
}
