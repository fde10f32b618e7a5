/*
 * Sums the occurrences of one offered article across an order and derives a delivery status from
 * the totals. Load either reads a row the caller supplies or, when none is given, runs its own
 * aggregate query over purchase_occurrence('order', ...) for this order, project and article, and
 * it closes only a query it opened itself. Save acts only on deletion, removing every
 * order_occurrence of this article in this order through its agreement occurrences.
 */
using Domain;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class OrderOccurrenceAccumulated : PurchaseOccurrenceAccumulated
	{
		protected int nIndividualCount;
		protected int nEquipmentOrdered;
		protected int nEquipmentConsignation;

		public virtual int IndividualCount
		{
			get
			{
				return nIndividualCount;
			}
			set
			{
				nIndividualCount = value;
			}
		}

		public virtual OfferedArticle OfferedArticle
		{
			get
			{
				return (OfferedArticle)oItem;
			}
		}

		public OrderOccurrenceAccumulated(DBItem oItem, DBItem oOccursIn, Project oProject) : base(oItem, oOccursIn, null, oProject)
		{
		}

		public override bool Load(SQLQuery oQuery)
		{
			// Tracks whether Load opened the query itself, so that it closes only its own query
			// and leaves a caller's row open.
			bool lSetMine = false;

			if (Empty(oQuery))
			{
				Order o = (Order)oOccursIn;

				// The parameters bind to the order ID, the project number and the offered article
				// ID. Grouping by every non-aggregated column yields one summed row for the
				// article.
				oQuery = new SQLQuery(@"SELECT a.article_func_no, a.bim_id,  ta.price AS ta_price, ta.name AS ta_name, ta.lifetime, ta.lifetime_comment, ta.note, ta.progress_comment, ta.conclusion , ta.article_id as ta_article_id, " +
									  "sum(p.net_quantity) AS quantity, oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price as oa_price, oa.currency, oa.article_no, oa.article_name, oa.article_model, oa.fabricate, oa.comment AS offered_comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'') AS part_of_func_no, " +
									  "evaluation_sum(oa.offered_article_id) AS evaluation_sum, m.name as manufacturer_name,  " +
									  "offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, present_value(oa.offered_article_id) AS present_value  " +
									  ",sum(addition_order_quantity) as addition_order_quantity, " +
									  "sum(p.individual_count) AS individual_count, " +
									  "sum(p.order_count) AS order_count, " +
									  "sum(p.consignation_count) AS consignation_count, count(received_quantity) AS received_count, sum(received_quantity) AS received_quantity " +
									  "FROM purchase_occurrence('order',?,?) p " +
									  "JOIN offered_article oa USING (offered_article_id) " +
									  "LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id) " +
									  "LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id) " +
									  "LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id) " +
									  "LEFT JOIN article a ON a.article_id=p.article_id  " +
									  "LEFT JOIN tender_article ta ON p.article_id = ta.article_id AND p.tender_id = ta.tender_id " +
									  "WHERE oa.offered_article_id =?  "+
									  "GROUP BY a.article_func_no, a.bim_id,  ta.price, ta.name, ta.lifetime, ta.lifetime_comment, ta.note, ta.progress_comment, ta.conclusion , ta.article_id, oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price, oa.currency, oa.article_no, oa.article_name, oa.article_model, oa.fabricate, oa.comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no, offered_article_price_correction(oa.offered_article_id), value_to_base_currency(oa.price, oa.currency), present_value(oa.offered_article_id), oa_part_of.alternative_no, m.name " +
									  "ORDER BY COALESCE(a_part_of.article_func_no||COALESCE(a.article_func_no, oa.article_no, '/'),a.article_func_no) ",
									  new __Array(new dynamic[] { o.ID, oProject.Number, OfferedArticle.ID }));

				// A failed query is closed here because the close at the end of the method is not
				// reached.
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				lSetMine = true;
			}

			nQuantity = FromDBToInt(oQuery.FieldGetByName("quantity"));
			nIndividualCount = FromDBToInt(oQuery.FieldGetByName("individual_count"));
			nEquipmentOrdered = FromDBToInt(oQuery.FieldGetByName("order_count"));
			nEquipmentConsignation = FromDBToInt(oQuery.FieldGetByName("consignation_count"));

			// Status 10 applies when every ordered item is under consignation and something was
			// received, e.g. order_count 4, consignation_count 4, received_quantity 2. Status 11
			// applies when something was received but only part is consigned, e.g. 4 ordered, 2
			// consigned, 2 received. Otherwise the status is 5, which includes the case where
			// nothing was received. Zero ordered and zero consigned with a received quantity also
			// gives 10.
			if (nEquipmentOrdered == nEquipmentConsignation && FromDBToInt(oQuery.FieldGetByName("received_quantity")) > 0)
			{
				StatusIndex = 10;
			}
            else if (FromDBToInt(oQuery.FieldGetByName("received_quantity")) > 0 && nEquipmentConsignation > 0)
            {
				StatusIndex = 11;
            }
			else
			{
				StatusIndex = 5;
			}

			if (lSetMine)
			{
				oQuery.Close();
			}

			return true;
		}

		public override bool Save()
		{
			SQLQuery Q;
			bool rValue;

			if (IsDeleted)
			{
				OfferedArticle oa = (OfferedArticle)oItem;
				Order o = (Order)oOccursIn;

				// The subquery finds this article's agreement occurrences in the order's tender
				// and agreement, and only the rows that belong to this order are deleted.
				Q = new SQLQuery("DELETE FROM order_occurrence WHERE occurrence_id IN (SELECT occurrence_id FROM agreement_occurrence WHERE offered_article_id=? AND tender_id=? AND agreement_id=?) AND order_id=?",
							 new __Array(new dynamic[] { oa.ID, o.TenderId, o.AgreementId, o.ID }));

				rValue = Q.Success;
				Q.Close();

				return rValue;
			}

			// An accumulation that is not deleted has nothing of its own to write, so Save
			// succeeds.
			return true;
		}
	}
}
