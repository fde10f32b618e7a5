/*
 * Lists the supplier offers for one tender article, one row per offered article. A checkbox adds
 * one column per evaluation matrix criterion. Load rebuilds the columns from the tender article
 * before filling the rows. Refresh asks the owner to save the evaluation and ignores item updates
 * while it runs.
 */
using XSharp;
using Torvoza.Galtenix.Classes;
using Languages;
using RT = XSharp.RT.Functions;

/// <summary>
/// The TenderOfferedArticleListWindow class.
/// </summary>
public class TenderOfferedArticleListWindow : PurchaseArticleOccurrenceWindow
{
    /// <summary>
    /// Set only while Refresh runs. While it is set, _UpdateItem drops update notices.
    /// </summary>
    protected bool lRefreshing;
    /// <summary>
    /// Mirrors the checkbox and is read by BuildListView to decide whether criterion columns are
    /// added.
    /// </summary>
    protected bool lShowEvaluationMatrixDetails;
    protected VO.CheckBox oShowEvaluationMatrixDetailsCB;

    /// <summary>
    /// Appends to all four column arrays together, so they stay the same length.
    /// </summary>
    public virtual void _AddColumn(__Usual uField, string cName, int nWidth, string cType)
    {
        RT.AAdd(this.aListViewColumFields, uField);
        RT.AAdd(this.aListViewColumNames, cName);
        RT.AAdd(this.aListViewColumWidth, nWidth);
        RT.AAdd(this.aListViewColumType, cType);
    }

    public override void _UpdateItem(DBRecord oItem, __Symbol sAction)
    {
        if (!this.lRefreshing)
        {
            base._UpdateItem(oItem, sAction);
        }
    }

    /// <summary>
    /// Clears all columns and arrays, then rebuilds them: supplier first, then one column per
    /// criterion when details are shown, then twelve fixed columns. A matrix with three criteria
    /// therefore gives sixteen columns. oItem must already hold a TenderArticle, which Load sets
    /// before calling this.
    /// </summary>
    public override void BuildListView(params __Usual[] a)
    {
        // Build listview.
        TenderArticle i;
        __Array aE;
        EvaluationMatrixRecord k;
        //
        this.DeleteAllColumns();
        //
        this.aListViewColumFields = new __Array(new __Usual[0]);
        this.aListViewColumNames = new __Array(new __Usual[0]);
        this.aListViewColumWidth = new __Array(new __Usual[0]);
        this.aListViewColumType = new __Array(new __Usual[0]);
        i = (TenderArticle)this.oItem;
        //
        _AddColumn("SupplierName", Language.GetLang("LANG_SUPPLIER") + ":", 10, "");
        if (this.lShowEvaluationMatrixDetails)
        {
            aE = i.EvaluationMatrix;
            for (uint x = 1; x <= RT.ALen(aE); x++)
            {
                k = (EvaluationMatrixRecord)__Usual.ToObject(aE[(int)x - 1]);
                // The criterion name is both the argument passed to _GetEvaluationMatrixValue and
                // the column header.
                _AddColumn(new __Array(new __Usual[] { 1, new __Symbol("_GetEvaluationMatrixValue"), k.Name }), k.Name, 8, "N");
            }
        }
        _AddColumn("EvaluationSum", Language.GetLang("LANG_RANKING") + ":", 8, "N");
        _AddColumn("Comment", Language.GetLang("LANG_COMMENT"), 10, "");
        _AddColumn("ModelNo", Language.GetLang("LANG_SUPPLIER_ARTICLE_NO") + ":", 8, "");
        _AddColumn("AlternativeToNo", Language.GetLang("LANG_ALTERNATIVE_TO_NO") + ":", 8, "");
        _AddColumn("Name", Language.GetLang("LANG_SUPPLIERS_MODEL_NAME") + ":", 10, "");
        _AddColumn("ModelName", Language.GetLang("LANG_MODEL") + ":", 15, "");
        _AddColumn("Fabricate", Language.GetLang("LANG_MANUFACTURE") + ":", 10, "");
        _AddColumn("ManufacturerName", Language.GetLang("LANG_MANUFACTURER") + ":", 10, "");
        _AddColumn("TenderArticlePrice", Language.GetLang("LANG_BUDGET_PRICE") + ":", 8, "Price");
        _AddColumn("CurrencyCalculatedPrice", Language.GetLang("LANG_UNIT_PRICE") + ":", 7, "Price");
        _AddColumn("CorrectedPrice", Language.GetLang("LANG_CORRECTED_UNIT_PRICE") + ":", 10, "Price");
        _AddColumn("LifeTimeCostPrice", Language.GetLang("LANG_LIFETIME_COST") + ":", 10, "Price");
        base.BuildListView();
    }

    /// <summary>
    /// The base handles the click first. Only a click on the evaluation checkbox copies its value
    /// and refreshes.
    /// </summary>
    public override __Usual ButtonClick(params __Usual[] a)
    {
        __Usual oE = (a == null || a.Length < 1) ? __Usual._NIL : a[0];
        base.ButtonClick(oE);
        if (!RT.Empty(oE))
        {
            if (RT.IVarGet(__Usual.ToObject(oE), "Control") == new __Usual(this.oShowEvaluationMatrixDetailsCB))
            {
                this.lShowEvaluationMatrixDetails = this.oShowEvaluationMatrixDetailsCB.Value;
                this.Refresh();
            }
        }
        return __Usual._NIL;
    }

    public override void DoOpen(DBRecord oItem)
    {
        // Open item.
        OfferedArticleDetailViewWindowStarter oDoc;
        //
        oDoc = new OfferedArticleDetailViewWindowStarter();
        oDoc.Start(this.oProject, oItem, this);
    }

    public override int GetImageIndex(DBRecord oItem)
    {
        // Every row gets image index 3.
        return 3;
    }

    /// <summary>
    /// Hides the list header and places a 160 by 20 checkbox in pane 1.
    /// </summary>
    public TenderOfferedArticleListWindow(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
        : base(oOwner, oProject, "galteNix", __Usual._NIL, oListType)
    {
        VO.Point oPoint;
        VO.Dimension oDim;
        VO.CheckBox oCheck;
        //
        this.oListHeader.Hide();
        this.cListHeader = "";
        //
        oPoint = new VO.Point();
        oDim = new VO.Dimension(160, 20);
        oCheck = new VO.CheckBox(new __Usual(this), -1, new __Usual(oPoint), new __Usual(oDim), Language.GetLang("LANG_SHOW_EVALUATION_MATRIX_CRITERIA_IN_LIST"));
        this.oShowEvaluationMatrixDetailsCB = oCheck;
        //
        this.SetPaneClient(new __Usual(this.oShowEvaluationMatrixDetailsCB), 1);
    }

    /// <summary>
    /// If the same item is already loaded and no reload is forced, it returns true at once.
    /// Otherwise the item is stored even when empty, and an empty item returns false. Columns are
    /// rebuilt before the rows are taken from the tender article's OfferedArticles.
    /// </summary>
    public override bool Load(DBItem oItem, bool lForceReload)
    {
        // Load dataset.
        TenderArticle oTenderArticle = (TenderArticle)oItem;
        //
        if (!RT.Empty(this.oItem) && (this.oItem == oItem) && !lForceReload)
        {
            return true;
        }
        else
        {
            this.oItem = oTenderArticle;
        }
        if (RT.Empty(this.oItem))
        {
            return false;
        }
        //
        this.BuildListView();
        this.aItems = oTenderArticle.OfferedArticles;
        this.RefreshListView();
        //
        return true;
    }

    /// <summary>
    /// The flag is set around both the owner's _SaveEvaluation notification and the base refresh,
    /// so update notices in between are dropped.
    /// </summary>
    public override void Refresh(params __Usual[] a)
    {
        //
        this.lRefreshing = true;
        //
        RT.Send(this.Owner, new __Symbol("_Notify"), new __Symbol("_SaveEvaluation"));
        //
        base.Refresh();
        //
        this.lRefreshing = false;
    }
}
