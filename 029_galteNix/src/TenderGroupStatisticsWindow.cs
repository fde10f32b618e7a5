using XSharp;
using Torvoza.Galtenix.Classes;

/// <summary>
/// The TenderGroupStatisticsWindow class.
/// </summary>
public class TenderGroupStatisticsWindow : ListWindow
{
    protected Project oProject;

    /// <summary>
    /// Statistics per priority and owner for one tender group in the project. The inner query sets
    /// an article id only when the occurrence is tendered, under agreement, or tendered with
    /// offers. The outer query counts distinct ids for each of these, and count(DISTINCT) skips the
    /// NULLs.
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
        cSQL += "FROM purchase_occurrence('tender-group',?,?) po ";
        cSQL += " WHERE article_id IS NOT NULL ";
        cSQL += " ) base GROUP BY planned_priority, owner ORDER BY planned_priority";
        // Parameter order matches the placeholders: tender group ID, then project number.
        aParam = new __Array(new __Usual[] { oItem.ID, this.oProject.Number });
        oQ = new SQLQuery(cSQL, aParam);
        this.FillListView(new __Usual((object)oQ));
        oQ.Close();
        //
        return true;
    }
}
