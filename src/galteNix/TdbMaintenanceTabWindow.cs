using Array = XSharp.__Array;
using Variant = XSharp.__Usual;
using VO;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Desktop.Dialogs;
using static XSharp.RT.Functions;

public class TdbMaintenanceTabWindow : DBItemTabInListWindow {
    protected TdbMaintenanceDetailDialog oDetailWin;

    /// <summary>TdbMaintenanceTabWindow(oListWindow, oProject): the chosen routine's detail tab; editable for users with TdbRights of 2 or lower.</summary>
    public TdbMaintenanceTabWindow(ListAndTabWindow oListWindow, Project oProject) : base(oListWindow, oProject)
    {
        this.lUserCanEdit = (int)oProject.User.TdbRights <= 2;
        oDetailWin = new TdbMaintenanceDetailDialog(this, oProject);
        this.oTabControl.AppendTab(f._detail, Languages.Language.GetLang("LANG_DETAILS"), oDetailWin, 0);
    }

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
