/*
 * Holds one tender article's summed occurrence in a tender and project: it loads the quantities
 * and a status from an aggregate query, and deletes its purchase_occurrence rows when it is marked
 * deleted. Load either reads the current row of a query passed in by the caller or, when none is
 * given, runs its own query keyed by the tender in oOccursIn, the project number and the tender
 * article's ID. Responsibility and BudgetGroup read through TenderArticle, which casts oItem, to
 * its planned article.
 */
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class TenderOccurrenceAccumulated : PurchaseOccurrenceAccumulated
	{
		public virtual string Responsibility
		{
			get
			{
				// Each check runs only after the one before found a non-empty value, so the chain
				// is never dereferenced past an empty link; any empty link, or an empty
				// responsibility, yields "-".
				if (XSharp.RT.Functions.Empty((object)TenderArticle)
					|| XSharp.RT.Functions.Empty((object)TenderArticle.PlannedArticle)
					|| XSharp.RT.Functions.Empty(TenderArticle.PlannedArticle.Responsibility))
				{
					return "-";
				}
				return TenderArticle.PlannedArticle.Responsibility;
			}
		}

		public virtual string BudgetGroup
		{
			get
			{
				if (XSharp.RT.Functions.Empty((object)TenderArticle)
					|| XSharp.RT.Functions.Empty((object)TenderArticle.PlannedArticle)
					|| XSharp.RT.Functions.Empty(TenderArticle.PlannedArticle.BudgetGroup))
				{
					return "-";
				}
				return TenderArticle.PlannedArticle.BudgetGroup;
			}
		}

		protected int nQuantityOption;

		public virtual int QuantityOption
		{
			get
			{
				return nQuantityOption;
			}
			set
			{
				nQuantityOption = value;
			}
		}

		// This object is always a (main-)tender
		public virtual TenderArticle TenderArticle
		{
			get
			{
				// A plain cast, so this throws InvalidCastException if oItem is not a
				// TenderArticle.
				return (TenderArticle)oItem;
			}
		}

		public TenderOccurrenceAccumulated(DBItem oItem, DBItem oOccursIn, Project oProject) : base(oItem, oOccursIn, null, oProject)
		{
		}

		public override bool Load(SQLQuery oQuery)
		{
			bool lFinish = false;
			Tender oTender;

			// With no row given, build and run a query here and set lFinish, so that only this
			// self-opened query is closed at the end.
			if (XSharp.RT.Functions.Empty((object)oQuery))
			{
				oTender = (Tender)oOccursIn;

				// And query db
				oQuery = new SQLQuery("SELECT a.article_id, a.article_func_no, a.bim_id, " +
					"sum(tender_quantity) AS quantity, sum(tender_quantity_option) AS quantity_option, " +
					" ta.price AS ta_price, ta.name AS ta_name, ta.lifetime, ta.lifetime_comment, ta.note, " +
					"ta.progress_comment, ta.conclusion , count(oa.article_id) AS oa_count, " +
					"count(addition_order_quantity) as aoocc_count, count(ordered_quantity) as oocc_count, " +
					"count(agreement_quantity) as aoc_count, count(tender_quantity) as toc_count " +
					" , sum(ps.order_count) as order_count, sum(ps.consignation_count) as consignation_count, " +
					"count(received_quantity) as received_quantity " +
					"FROM purchase_occurrence('tender',?,?) ps " +
					" LEFT JOIN (SELECT DISTINCT article_id, tender_id FROM offered_article) as oa " +
					"ON (ps.article_id=oa.article_id AND oa.tender_id=ps.tender_id) " +
					" , article a, tender_article ta " +
					" WHERE a.article_id=ps.article_id AND ps.article_id = ta.article_id AND ps.tender_id = ta.tender_id " +
					" AND ta.article_id = ? " +
					" GROUP BY a.article_id, a.article_func_no, a.bim_id, " +
					" ta.price, ta.name, ta.lifetime, ta.lifetime_comment, ta.note, " +
					"ta.progress_comment, ta.conclusion " +
					" ORDER BY a.article_func_no",
					new XSharp.__Array(new XSharp.__Usual[] { (XSharp.__Usual)oTender.ID, (XSharp.__Usual)oProject.Number, (XSharp.__Usual)TenderArticle.ID }),
					(XSharp.__Usual)false);

				// On failure the self-opened query is closed before returning false, and no fields
				// are read.
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				lFinish = true;
			}

			// Fields come from the query's current row, so a query passed in by the caller must
			// already be on the wanted row.
			nQuantity = FromDBToInt(oQuery.FieldGetByName("quantity"));
			nQuantityOption = FromDBToInt(oQuery.FieldGetByName("quantity_option"));

			// State from legacy click2 logic
			StatusIndex = 2;

			// The first matching branch wins, and StatusIndex stays 2 if none match. For example,
			// order_count 3, consignation_count 3 and received_quantity 2 give 10; with nothing
			// received but oocc_count 2 and toc_count 4, StatusIndex is 5 and SubStatusIndex is 1.
			// SubStatusIndex is only ever set to 1 here and never cleared.
			if (FromDBToInt(oQuery.FieldGetByName("order_count")) == FromDBToInt(oQuery.FieldGetByName("consignation_count"))
				&& FromDBToInt(oQuery.FieldGetByName("received_quantity")) > 0)
			{
				StatusIndex = 10;
			}
			else if (FromDBToInt(oQuery.FieldGetByName("consignation_count")) > 0
				&& FromDBToInt(oQuery.FieldGetByName("received_quantity")) > 0)
			{
				StatusIndex = 11;
			}
			else if (FromDBToInt(oQuery.FieldGetByName("oocc_count")) > 0)
			{
				StatusIndex = 5;
				if (FromDBToInt(oQuery.FieldGetByName("toc_count")) > FromDBToInt(oQuery.FieldGetByName("oocc_count"))
					|| FromDBToInt(oQuery.FieldGetByName("aoc_count")) > FromDBToInt(oQuery.FieldGetByName("oocc_count")))
				{
					SubStatusIndex = 1;
				}
			}
			else if (FromDBToInt(oQuery.FieldGetByName("aoc_count")) > 0)
			{
				StatusIndex = 4;
				if (FromDBToInt(oQuery.FieldGetByName("toc_count")) > FromDBToInt(oQuery.FieldGetByName("aoc_count")))
				{
					SubStatusIndex = 1;
				}
			}
			else if (FromDBToInt(oQuery.FieldGetByName("oa_count")) > 0)
			{
				StatusIndex = 3;
			}

			// A query passed in by the caller is left open for the caller to close.
			if (lFinish)
			{
				oQuery.Close();
			}

			return true;
		}

		public override bool Save()
		{
			// Only a deleted occurrence touches the database, removing rows matched by the tender
			// article ID and oOccursIn's ID; otherwise Save succeeds without doing any work.
			if (IsDeleted)
			{
				TenderArticle oTenderArticle = (TenderArticle)oItem;
				SQLQuery oQuery = new SQLQuery("DELETE FROM purchase_occurrence WHERE article_id=? AND article_tender_id=?",
					new XSharp.__Array(new XSharp.__Usual[] { (XSharp.__Usual)oTenderArticle.ID, (XSharp.__Usual)oOccursIn.ID }));

				bool lReturn = oQuery.Success;
				oQuery.Close();
				return lReturn;
			}
			else
			{
				return true;
			}
		}
	}
}
