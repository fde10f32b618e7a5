/*
 * Lists the room occurrences behind one accumulated article row as checkboxes. Each toggle is
 * copied into the occurrence's Include value, and then the linked article window is told to redraw
 * all its rows. Opening and deleting do nothing here.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;


using Torvoza.Galtenix.Classes;

/// <exclude />
public class AgreementChooseOIRWin : AgreementOIRWin
{
    protected AgreementChooseAOWin oAccumulatedWin;

    public virtual AgreementChooseAOWin AccumulatedWin
    {
        // This must be set before any item-changed event arrives, because ListViewItemChanged
        // reads it without a null check.
        set { oAccumulatedWin = value; }
    }

    public override void Delete(params __Usual[] args)
    {
        // Do not delete any purchase occurrences
        return;
    }

    public override void DoOpen(DBRecord oDBRecord)
    {
        return;
    }

    public override __Array GetOccurrenceObjectsFromItem(DBItem oItem)
    {
        // The item must be an AgreementOccurrenceAccumulatedToInclude, or the cast throws.
        return ((AgreementOccurrenceAccumulatedToInclude)oItem).RoomOccurrences;
    }

    public AgreementChooseOIRWin(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
        : base(oOwner, oProject, oListType)
    {
        cCheckBoxValueField = "Include";
        oListView.SetExStyle(512, true);
        EnableCheckBoxes();

        oListView.ContextMenu = new ContextMenu(new __Array(new __Usual[] { 1241, 1242 }), oProject, 4, 1);
    }

    public override __Usual ListViewItemChanged(params __Usual[] args)
    {
        __Usual oEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        ListViewItem oLVItem;
        ListViewColumn oLVColumn;
        __Usual uResult;
        AgreementOccurrenceForPurchase x;

        // Events are dropped while the article window is updating, including the redraw that this
        // handler itself starts.
        if (oAccumulatedWin.lListUpdating)
        {
            return __Usual._NIL;
        }

        oLVColumn = oListView.GetColumn(1);

        uResult = base.ListViewItemChanged(oEvent);

        oLVItem = (ListViewItem)IVarGet(oEvent, "ListViewItem");

        if (!Empty(oLVItem))
        {
            x = (AgreementOccurrenceForPurchase)oLVItem.GetValue(oLVColumn.NameSym);
            // The result from the base handler is kept and returned, whether or not Include
            // changed.
            if ((__Usual)x.Include != oLVItem.Checked)
            {
                x.Include = oLVItem.Checked;
                oAccumulatedWin.UpdateAllItems();
            }
        }
        return uResult;
    }
}
