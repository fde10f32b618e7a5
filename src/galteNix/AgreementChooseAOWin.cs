/*
 * Shows an agreement's offered-article rows as a checkbox list. Each user toggle updates the row's
 * Include value and notifies the owner. The lListUpdating flag is raised around the load, refresh,
 * select-all and selection-change work this class starts. That way, checkbox events fired by those
 * bulk operations are ignored here and also in the paired occurrence window.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;


using Torvoza.Galtenix.Classes;

/// <exclude />
public class AgreementChooseAOWin : PurchaseArticleOccurrenceWindow
{
    /// <summary>
    /// This is public so the occurrence window can read it; while it is true, checkbox events count
    /// as programmatic rather than user toggles.
    /// </summary>
    public bool lListUpdating;

    public AgreementChooseAOWin(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
        : base(oOwner, oProject, "", false, oListType)
    {
        // The four column arrays are parallel and must keep the same order and length, fourteen
        // entries each.
        aListViewColumFields = new __Array(new __Usual[] {
            ColumnField("TenderArticleNumber"),
            ColumnField("TenderArticleName"),
            ColumnField("TenderArticleBimId"),
            ColumnField("ModelNo"),
            ColumnField("Name"),
            ColumnField("ModelName"),
            ColumnField("Fabricate"),
            ColumnField("ManufacturerName"),
            ColumnField("TenderArticlePrice"),
            ColumnField("Price"),
            ColumnField("Currency"),
            ColumnField("CurrencyCalculatedPrice"),
            ColumnField("CorrectedPrice"),
            ColumnField("LifeTimeCostPrice") });

        aListViewColumNames = new __Array(new __Usual[] {
            Languages.Language.GetLang("LANG_ARTICLE_NO") + ":",
            Languages.Language.GetLang("LANG_NAME") + ":",
            Languages.Language.GetLang("LANG_BIM_ID") + ":",
            Languages.Language.GetLang("LANG_SUPPLIER_ARTICLE_NO") + ":",
            Languages.Language.GetLang("LANG_SUPPLIERS_MODEL_NAME") + ":",
            Languages.Language.GetLang("LANG_MODEL") + ":",
            Languages.Language.GetLang("LANG_MANUFACTURE") + ":",
            Languages.Language.GetLang("LANG_MANUFACTURER") + ":",
            Languages.Language.GetLang("LANG_BUDGET_PRICE") + ":",
            Languages.Language.GetLang("LANG_UNIT_PRICE") + ":",
            Languages.Language.GetLang("LANG_CURRENCY") + ":",
            Languages.Language.GetLang("LANG_UNIT_PRICE") + "(" + this.oProject.AppData.DefaultCurrency + "):",
            Languages.Language.GetLang("LANG_CORRECTED_UNIT_PRICE") + ":",
            Languages.Language.GetLang("LANG_LIFETIME_COST") + ":" });

        aListViewColumWidth = new __Array(new __Usual[] { 12, 20, 8, 8, 20, 10, 8, 12, 12, 8, 7, 11, 11, 11 });
        aListViewColumType = new __Array(new __Usual[] { "", "", "", "", "", "", "", "", "Price", "Price", "", "Price", "Price", "Price" });

        EnableCheckBoxes();
        cCheckBoxValueField = "Include";
        oListView.SetExStyle(512, true);
        this.BuildListView();
    }

    /// <summary>
    /// Each column spec is a three-element array: the number 2, the symbol OFFEREDARTICLE and the
    /// field name.
    /// </summary>
    private static __Array ColumnField(string cField)
    {
        return new __Array(new __Usual[] { 2, new __Symbol("OFFEREDARTICLE"), cField });
    }

    public override void _SelectAll(bool l)
    {
        lListUpdating = true;
        base._SelectAll(l);
        lListUpdating = false;
    }

    /// <summary>
    /// This is left empty, so deleting has no effect in this chooser.
    /// </summary>
    public override void Delete(params __Usual[] args)
    {
    }

    public override __Usual ListViewItemChanged(params __Usual[] args)
    {
        __Usual oEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        ListViewItem oLVItem;
        ListViewColumn oLVColumn;
        ListViewItem oSelected;
        AgreementOccurrenceAccumulatedToInclude oAccumulated;

        // The base handler runs first; the row object is then read from the value stored under the
        // first column's name symbol.
        base.ListViewItemChanged(oEvent);

        oLVItem = (ListViewItem)IVarGet(oEvent, "ListViewItem");
        oLVColumn = oListView.GetColumn(1);

        if (!Empty(oLVItem) && !lListUpdating)
        {
            oAccumulated = (AgreementOccurrenceAccumulatedToInclude)oLVItem.GetValue(oLVColumn.NameSym);
            // This only acts when the checkbox really differs from Include, so a repeated event
            // for the same state sends nothing.
            if ((__Usual)oAccumulated.Include != oLVItem.Checked)
            {
                oAccumulated.Include = oLVItem.Checked;

                // If another row is highlighted, the highlight moves to the toggled row and both
                // rows are redrawn.
                oSelected = GetSelectedItem();
                if (oSelected != oLVItem && !Empty(oSelected))
                {
                    oSelected.Selected = false;
                    oLVItem.Selected = true;

                    oListView.SetItemAttributes(oSelected);
                    oListView.SetItemAttributes(oLVItem);
                }

                // This is a late-bound send; with the choose dialog as owner, it reaches
                // AggregatedOccurrenceChanged, which reloads the occurrence window for this row.
                Send(Owner, new __Symbol("AGGREGATEDOCCURRENCECHANGED"), oAccumulated);
            }
        }
        return __Usual._NIL;
    }

    public override __Usual ListViewSelectionChanged(params __Usual[] args)
    {
        __Usual oEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        lListUpdating = true;
        base.ListViewSelectionChanged(oEvent);
        lListUpdating = false;
        return __Usual._NIL;
    }

    /// <summary>
    /// The cast means any item that is not an Agreement throws; rows come from
    /// OccurrencesToAgreement.
    /// </summary>
    public override bool Load(DBItem oItem, bool lForceReload)
    {
        Library_XSharp.Functions.ShowWaitCursor();
        this.oItem = oItem;
        Agreement oAgreement = (Agreement)oItem;
        aItems = oAgreement.OccurrencesToAgreement;
        Caption = Languages.Language.GetLang("LANG_OCCURRENCES") + " - " + oAgreement.Name;
        lListUpdating = true;
        RefreshListView();
        lListUpdating = false;
        Library_XSharp.Functions.ShowNormalCursor();
        return true;
    }

    /// <summary>
    /// The occurrence window calls this after one of its checkboxes changes, so the redraw here is
    /// not taken as user toggles.
    /// </summary>
    public override void UpdateAllItems(params __Usual[] args)
    {
        lListUpdating = true;
        base.UpdateAllItems();
        lListUpdating = false;
    }
}
