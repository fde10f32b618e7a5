/*
 * Shows a tender's article occurrences and lets the user add chosen occurrences to purchase, or
 * delete entries while the tender is unlocked. The constructor sets eight columns before building
 * the list. AddMenuCommand opens an occurrence chooser for the current tender and saves each
 * picked occurrence for purchase under a progress dialog, then refreshes the list.
 */
using Torvoza.Galtenix.Classes;
using Languages;

public class TenderAOWin : PurchaseArticleOccurrenceWindow
{
    public TenderAOWin(XSharp.__Usual oOwner, XSharp.__Usual oProject, Domain.EquipmentListType oListType)
        : base(oOwner, oProject, XSharp.__Usual._NIL, XSharp.__Usual._NIL, oListType)
    {
        XSharp.__Symbol symItem = new XSharp.__Symbol("ITEM");
        // The first four entries are nested arrays that name a property with the ITEM symbol; the
        // last four are plain field names. Fields, names, widths and types pair up by position,
        // eight of each.
        aListViewColumFields = new XSharp.__Array(new XSharp.__Usual[] {
            new XSharp.__Array(new XSharp.__Usual[] { 2, symItem, "ArticleNumber" }),
            new XSharp.__Array(new XSharp.__Usual[] { 2, symItem, "Name" }),
            new XSharp.__Array(new XSharp.__Usual[] { 2, symItem, "_BimId" }),
            new XSharp.__Array(new XSharp.__Usual[] { 2, symItem, "Price" }),
            "BudgetGroup", "Responsibility", "Quantity", "QuantityOption" });
        aListViewColumNames = new XSharp.__Array(new XSharp.__Usual[] {
            Language.GetLang("LANG_ARTICLE_NO") + ":",
            Language.GetLang("LANG_NAME") + ":",
            Language.GetLang("LANG_BIM_ID") + ":",
            Language.GetLang("LANG_BUDGET_PRICE") + ":",
            Language.GetLang("LANG_BUDGETGROUP") + ":",
            Language.GetLang("LANG_RESPONSIBILITY") + ":",
            Language.GetLang("LANG_QUANTITY") + ":",
            Language.GetLang("LANG_QUANTITY_OPTION") + ":" });
        aListViewColumWidth = new XSharp.__Array(new XSharp.__Usual[] { 8, 20, 8, 10, 10, 8, 9, 9 });
        aListViewColumType = new XSharp.__Array(new XSharp.__Usual[] { "", "", "", "Price", "", "", "I", "I" });
        BuildListView();
        oListView.ContextMenu = new XSharp.__Usual(new ContextMenu(new XSharp.__Array(new XSharp.__Usual[] { 1204 }), new XSharp.__Usual(oProject), 4, 3));
    }

    public virtual void AddMenuCommand(params XSharp.__Usual[] args)
    {
        TenderChooseOccurrencsDialog oDlg;
        // oItem must hold a Tender; its RoomFilter is cleared on exit whether or not the dialog
        // was confirmed.
        Tender oTender = (Tender)oItem;

        oDlg = new TenderChooseOccurrencsDialog(this, oProject, oTender);
        oDlg.Show(3);
        // Nothing is saved unless the dialog result is 1.
        if (oDlg.Result == 1)
        {
            // Add to purchase
            XSharp.__Array aOccurrences;
            aOccurrences = oDlg.Occurrences;
            uint nNumOccurrences;
            nNumOccurrences = XSharp.RT.Functions.ALen(aOccurrences);

            ProgressBarDialog oProgress;
            uint i;
            TenderOccurrenceForPurchaseAccumulated o;
            oProgress = new ProgressBarDialog(this);
            // The range runs from 0 to the count, and Position is set to the 1-based loop index.
            // With 3 occurrences it moves to 1, 2 and 3, ending at the top of the range.
            oProgress.Range = new VO.Range(0, nNumOccurrences);
            oProgress.Caption = Language.GetLang("LANG_ADDING");
            oProgress.Show(3);

            VOGUIClasses.Functions.ApplicationExec(1);

            for (i = 1; i <= nNumOccurrences; i++)
            {
                // The loop index is 1-based, so the array is read at i - 1.
                o = (TenderOccurrenceForPurchaseAccumulated)XSharp.__Usual.ToObject(aOccurrences[(int)i - 1]);
                // Update progressbar
                oProgress.AppendProgress(o.Item.Name);

                o.SaveForPurchase();

                oProgress.Position = (int)i;
            }

            // The list is refreshed once, after all saves, before the progress dialog closes.
            Refresh();
            oProgress.EndDialog(1);
        }
        oTender.RoomFilter = null;
    }

    public override void Delete(params XSharp.__Usual[] args)
    {
        // A locked tender blocks deletion: the user gets an info box and base.Delete is not
        // called.
        if (((Tender)oItem).Locked)
        {
            Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_TENDER_IS_LOCKED"), Language.GetLang("LANG_TENDER_IS_LOCKED"), this);
            return;
        }
        base.Delete();
    }
}
