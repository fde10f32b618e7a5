/*
 * Shows statistics for one tender group. A single SQL query groups the group's purchase
 * occurrences by planned priority and owner, then fills the list with distinct article counts
 * (all, tendered, offered and in agreement) and sums of net quantity and planned net price.
 */
using XSharp;
using Torvoza.Galtenix.Classes;

/// <summary>
/// The TenderGroupStatisticsWindow class.
/// </summary>
public class TenderGroupStatisticsWindow : ListWindow
{
    protected Project oProject;

    /// <summary>
    /// TenderGroupStatisticsWindow(oOwner, oProject): the page of the tender group tab windows with
    /// one row per priority and owner, in the columns Load's query gives.
    /// </summary>
    public TenderGroupStatisticsWindow(object oOwner, Project oProject) : base(oOwner)
    {
        this.oProject = oProject;
        // These field names must match the column aliases of the query in Load.
        this.ListViewColumFields = new __Array(new __Usual[] { "planned_priority", "owner", "count_article", "count_tender_article", "count_offer_article", "count_agreement_article", "net", "net_price" });
        this.ListViewColumNames = new __Array(new __Usual[] { Languages.Language.GetLang("LANG_PRIORITY"), Languages.Language.GetLang("LANG_OWNER"), Languages.Language.GetLang("LANG_ARTICLES"), Languages.Language.GetLang("LANG_TENDER"), Languages.Language.GetLang("LANG_OFFER"), Languages.Language.GetLang("LANG_AGREEMENT"), Languages.Language.GetLang("LANG_NET"), Languages.Language.GetLang("LANG_NET_PRICE") });
        this.ListViewColumWidth = new __Array(new __Usual[] { 10, 15, 10, 10, 10, 10, 10, 12 });
        this.ListViewColumType = new __Array(new __Usual[] { "", "", "I", "I", "I", "I", "I", "Price" });
        BuildListView();
    }

    /// <summary>
    /// The inner query marks each article_id as tendered when tender_id is set, as agreed when
    /// agreement_id is set, and as offered when it has an offered_article row and is also tendered.
    /// Otherwise the mark is NULL, and count(DISTINCT) skips NULLs. For example, take rows for
    /// article 5 (tendered), article 5 (not tendered) and article 7 (not tendered) under priority 1
    /// and one owner. That gives count_article 2 and count_tender_article 1.
    /// </summary>
    public virtual bool Load(TenderGroup oItem, bool lForce)
    {
        string cSQL;
        __Array aParam;
        SQLQuery oQ;
        //
        cSQL = "SELECT planned_priority, owner, count(DISTINCT article_id) as count_article,  count(DISTINCT tender_article_id) as count_tender_article,  count(DISTINCT offered_article_id) as count_offer_article,  count(DISTINCT agreement_article_id) as count_agreement_article,  sum(net_quantity) as net,  sum(planned_net_price) as net_price  FROM (  SELECT  planned_priority, owner, article_id, net_quantity, planned_net_price,  ";
        cSQL += "  CASE WHEN tender_id IS NOT NULL THEN article_id ELSE NULL END as tender_article_id,  ";
        cSQL += "  CASE WHEN agreement_id IS NOT NULL THEN article_id ELSE NULL END as agreement_article_id,  ";
        cSQL += "  CASE WHEN (  ";
        cSQL += "  SELECT count(*)  ";
        cSQL += "    FROM offered_article ";
        cSQL += "    WHERE article_id=po.article_id ";
        cSQL += "  ) > 0 AND po.tender_id IS NOT NULL THEN article_id ELSE NULL END as offered_article_id  ";
        // The two placeholders take the tender group ID and then the project number, in the order
        // of aParam.
        cSQL += "FROM purchase_occurrence('tender-group',?,?) po ";
        // Occurrences without an article are left out of every count and sum.
        cSQL += " WHERE article_id IS NOT NULL ";
        cSQL += " ) base GROUP BY planned_priority, owner ORDER BY planned_priority";
        aParam = new __Array(new __Usual[] { oItem.ID, this.oProject.Number });
        oQ = new SQLQuery(cSQL, aParam);
        this.FillListView(new __Usual(oQ));
        oQ.Close();
        //
        return true;
    }
}
