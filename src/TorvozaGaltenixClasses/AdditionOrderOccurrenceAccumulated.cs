/*
 * Holds the summed quantity and receipt status of one offered article within one addition order.
 * Load either reads a row the caller supplies or, given none, runs its own grouped query over the
 * order's occurrences of that article. It then derives the counts and a status index from the
 * sums. Save writes only deletions, removing every addition_order_occurrence row of the article in
 * the order at once.
 */
namespace Torvoza.Galtenix.Classes
{
	using XSharp;
	using XSharp.RT;
	using static Library_XSharp.Functions;
	using static XSharp.RT.Functions;

	/// <summary>
	/// @see Library::OrderOccurrenceAccumulated
	/// </summary>
	public partial class AdditionOrderOccurrenceAccumulated : OrderOccurrenceAccumulated
	{
		/// <summary>The accumulated occurrence of an item (oItem) in a purchase item (oOccursIn).</summary>
		public AdditionOrderOccurrenceAccumulated(DBItem oItem, DBItem oOccursIn, Project oProject) : base(oItem, oOccursIn, oProject)
		{
		}

	
		/// <summary>
		/// Reads from the caller's current row when one is given and leaves that query open; it
		/// returns false only if its own query fails.
		/// </summary>
		public override bool Load(SQLQuery oQuery)
		{
			bool lClose = false;
			// lClose records that the query was opened here, so only a query created by this
			// method is closed at the end.
			if (Empty(oQuery))
			{
				// Without a row, oOccursIn must be an AdditionOrder, or the cast throws.
				AdditionOrder oFather = (AdditionOrder) oOccursIn;

				// Binds the order's tender, agreement and order ids plus this article's id, so
				// quantity and the counts are summed over all of the article's occurrence rows in
				// that order.
				oQuery = new SQLQuery("SELECT "+
				"a.article_func_no,  "+
				"ta.price AS ta_price, ta.name AS ta_name, ta.lifetime, "+
				"ta.lifetime_comment, ta.note, ta.progress_comment, ta.conclusion "+
				", ta.article_id AS ta_article_id, "+
				"sum(ooc.quantity) AS quantity, oa.offered_article_id, "+
				"oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, "+
				"oa.price as oa_price, oa.currency, "+
				"oa.article_no, oa.article_name, oa.article_model, oa.fabricate, "+
				"oa.comment AS offered_comment, "+
				"oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, "+
				"oa.part_of, a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'') AS part_of_func_no, "+
				"evaluation_sum(oa.offered_article_id) AS evaluation_sum, "+
				"m.name as manufacturer_name,  "+
				"offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, "+
				"value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, "+
				"present_value(oa.offered_article_id) AS present_value "+
				", sum(p.individual_count) AS individual_count"+
				", sum(p.order_count) AS order_count"+
				", sum(p.consignation_count) AS consignation_count"+
				", count(received_quantity) AS received_count "+
				"FROM addition_order_occurrence ooc "+
				"JOIN purchase_occurrence_view p USING (occurrence_id) "+
				"JOIN offered_article oa ON ooc.offered_article_id=oa.offered_article_id "+
				"LEFT JOIN article a ON a.article_id=p.article_id "+
				"LEFT JOIN tender_article ta ON p.article_id = ta.article_id AND p.tender_id = ta.tender_id "+
				"LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id) "+
				"LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id) "+
				"LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id) "+
				"WHERE ooc.tender_id=? AND ooc.agreement_id=? AND ooc.order_id=?  "+
				"AND oa.offered_article_id =? "+
				"GROUP BY a.article_func_no, ooc.order_id,  ta.price, "+
				"ta.name, ta.lifetime, ta.lifetime_comment, "+
				"ta.note, ta.progress_comment, ta.conclusion "+
				", ta.article_id, oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, "+
				"oa.article_id, oa.price, oa.currency, oa.article_no, oa.article_name, oa.article_model, "+
				"oa.fabricate, oa.comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, "+
				"oa.part_of, "+
				"a_part_of.article_func_no, "+
				"offered_article_price_correction(oa.offered_article_id), "+
				"value_to_base_currency(oa.price, oa.currency), "+
				"present_value(oa.offered_article_id), "+
				"oa_part_of.alternative_no, m.name "+
				"ORDER BY a.article_func_no", new __Array(new __Usual[]{oFather.TenderId, oFather.AgreementId, oFather.ID, this.OfferedArticle.ID}));
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				lClose = true;
			}
			
			nQuantity = FromDBToInt(oQuery.FieldGetByName("quantity"));
			
			nIndividualCount = FromDBToInt(oQuery.FieldGetByName("consignation_count"));
			nEquipmentOrdered = FromDBToInt(oQuery.FieldGetByName("order_count"));
			
			nEquipmentConsignation = FromDBToInt(oQuery.FieldGetByName("received_count"));
			// Example: order_count 4, consignation_count 4 and received_count 2 give 10.
			// consignation_count 3 with received_count 1 gives 11. Any received_count of 0 gives
			// 5.
			if ((nEquipmentOrdered == nIndividualCount) && nEquipmentConsignation > 0)
			{
				// all equipment received
				StatusIndex = 10;
			}
			else if (nIndividualCount > 0 && nEquipmentConsignation > 0)
			{
				// partial received
				StatusIndex = 11;
			}
			else
			{
				// awaiting
				StatusIndex = 5;
			}
			
			if (lClose)
			{
				oQuery.Close();
			}
			return true;
		}

		/// <summary>
		/// The item this accumulation was built for, cast to OfferedArticle; Load takes the article
		/// id from it.
		/// </summary>
		public override OfferedArticle OfferedArticle
		{
			get
			{
				return (OfferedArticle) oItem;
			}
		}
				
		/// @see Library::OrderOccurrenceAccumulated::Save
		public override bool Save()
		{
			// Only a deleted accumulation touches the database, and the delete removes every
			// occurrence row of this article in the order, not a single occurrence.
			if (IsDeleted)
			{
				OfferedArticle oOA = (OfferedArticle) oItem;
				Order oOrder = (Order) oOccursIn;
				SQLQuery oSql = new SQLQuery("DELETE FROM addition_order_occurrence "+
					"WHERE offered_article_id=? AND tender_id=? AND agreement_id=? AND order_id=?",
					new __Array(new __Usual[]{oOA.ID, oOrder.TenderId, oOrder.AgreementId, oOrder.ID}));
				bool lOk = oSql.Success;
				oSql.Close();
				return lOk;
			}
			
			// Nothing else is persisted here, so unchanged or edited accumulations report success
			// without a query.
			return true;
		}
				
	}
}
