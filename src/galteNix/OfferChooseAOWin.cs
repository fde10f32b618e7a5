/*
 * Lists an offer's occurrences to offer as a check-box list with article number, BIM ID, name and
 * budget price, where every entry starts out checked.
 */
using XSharp;
using Torvoza.Galtenix.Classes;
using Languages;

public class OfferChooseAOWin : PurchaseArticleOccurrenceWindow
{
    public OfferChooseAOWin(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType) : base(oOwner, oProject, "", false, oListType)
    {
        // The columns are set before BuildListView so that the list is built with these four.
        aListViewColumFields = new __Array(new __Usual[] { "ArticleNumber", "_BimID", "Name", "Price" });
        aListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_ARTICLE_NO") + ":", Language.GetLang("LANG_BIM_ID") + ":", Language.GetLang("LANG_NAME") + ":", Language.GetLang("LANG_BUDGET_PRICE") + ":" });
        aListViewColumWidth = new __Array(new __Usual[] { 15, 10, 36, 12 });
        aListViewColumType = new __Array(new __Usual[] { "", "", "", "Price" });

        oListView.CheckBoxes = true;
        EnableCheckBoxes();
        DefaultCheckBoxValue = true;

        oListView.SetExStyle(0x200, true);

        BuildListView();

        return;
    }

    /// <summary>
    /// lForceReload is not used, so the items are always read again. The item must be an Offer, or
    /// the cast fails.
    /// </summary>
    public override bool Load(DBItem oItem, bool lForceReload)
    {
        Offer oOffer;
        Library_XSharp.Functions.ShowWaitCursor();

        this.oItem = oItem;
        oOffer = (Offer)oItem;

        //Items
        aItems = oOffer.OccurrencesToOffer;

        this.Caption = Language.GetLang("LANG_OCCURRENCES") + " - " + oItem.Name;
        this.RefreshListView();

        Library_XSharp.Functions.ShowNormalCursor();
        return true;
    }
}
