using Array = XSharp.__Array;
using Variant = XSharp.__Usual;
using VO;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Desktop.Dialogs;
using static XSharp.RT.Functions;

public class TdbMaintenanceTabWindow : DBItemTabInListWindow {
    protected TdbMaintenanceDetailDialog oDetailWin;

    /// <summary>
    /// args[0] is the event symbol and args[1] the item. Only TdbMaintenance items are passed on;
    /// f._add adds a row and any other event updates it.
    /// </summary>
    public override Variant Notify(params Variant[] args)
    {
        Variant uEvent;
        Variant oItem;

        uEvent = args != null && args.Length >= 1 ? args[0] : NIL;
        oItem = args != null && args.Length >= 2 ? args[1] : NIL;

        if (!IsInstanceOfUsual(oItem, "TdbMaintenance"))
        {
            return NIL;
        }

        if (!Empty(this.oListWindow) && !Empty(oItem) && IsObject(oItem))
        {
            if (uEvent == f._add)
            {
                this.oListWindow._UpdateItem((DBRecord)Variant.ToObject(oItem), f._add);
            }
            else
            {
                this.oListWindow._UpdateItem((DBRecord)Variant.ToObject(oItem), f._update);
            }
        }
        return NIL;
    }
}
