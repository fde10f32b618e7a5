/*
 * Holds the totals of all agreement occurrences of one offered article within one agreement, and
 * derives a purchase status from them. Load either reads a row it is given or runs its own
 * aggregate query for the agreement, project number and offered article. It then copies quantities
 * and counts and picks StatusIndex and SubStatusIndex. Save writes only when the item is deleted,
 * removing every agreement_occurrence row for that article, tender and agreement at once.
 */
#pragma warning disable 9025

using XSharp;
using XSharp.RT;
using Microsoft.CSharp.RuntimeBinder;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;
namespace Torvoza.Galtenix.Classes
{
    using @__Usual = global::XSharp.__Usual;

	/// <inheritdoc />
    public class AgreementOccurrenceAccumulated : PurchaseOccurrenceAccumulated
    {

        #region Variables
        /// <summary>Option quantity.</summary>
        protected int nQuantityOption;

        /// <summary>Sum of individual count.</summary>
        protected int nIndividualCount;

        /// <summary>The sum of quantaties in associated order occurrences.</summary>
        protected int nQuantityOrder;
        #endregion


        #region Properties
        /// <summary>Sum of individual count.</summary>
        public virtual int IndividualCount
        {
            get
            {
                return this.nIndividualCount;
            }

            set
            {
                int nIndividualCount;


                nIndividualCount = value;
                this.nIndividualCount = nIndividualCount;
            }
        }

        /// <summary> <see cref="Classes.OfferedArticle" /> of the occurrence.</summary>
        public virtual OfferedArticle OfferedArticle
        {
            get
            {
                // The explicit cast throws if the item given to the constructor is not an
                // OfferedArticle.
                return (Classes.OfferedArticle) this.oItem;
            }
        }

        /// <summary>Option quantity.</summary>
        public virtual int QuantityOption
        {
            get
            {
                return this.nQuantityOption;
            }

            set
            {
                int nQuantityOption;


                nQuantityOption = value;
                this.nQuantityOption = nQuantityOption;
            }
        }

        /// <summary>The sum of quantities in associated order occurrences.</summary>
        public virtual int QuantityOrder
        {
            get
            {
                return this.nQuantityOrder;
            }

            set
            {
                int nQuantityOrder;


                nQuantityOrder = value;
                this.nQuantityOrder = nQuantityOrder;
            }
        }
        #endregion


        #region Methods
        /// <summary>
        /// No query is passed to the base constructor. nQuantityOption, nIndividualCount and
        /// nQuantityOrder stay 0 until Load or their setters assign them.
        /// </summary>
        public AgreementOccurrenceAccumulated(DBItem oItem , DBItem oOccursIn , Project oProject) : base(oItem , oOccursIn , null , oProject)
        {
            return;
        }

        /// <inheritdoc />
		public override bool Load(global::SQLQuery oQuery)
        {
            Classes.Agreement oAgr;
            var lQuery = false;

            // With no row supplied, Load runs and closes its own query. A supplied query is read
            // at its current row and left open for the caller.
            if (Functions.Empty(oQuery))
            { 
                oAgr = (Classes.Agreement) this.oOccursIn;
                // The parameters bind the agreement ID and project number to
                // purchase_occurrence('agreement',?,?) and the offered article ID to the filter.
                // Grouping is per offered article, so the sums cover all its occurrences in the
                // agreement, and each count() tallies the non-null values of its column.
                oQuery = new global::SQLQuery("SELECT a.article_func_no, a.bim_id, sum(p.agreement_quantity) AS quantity, sum(p.agreement_quantity_option) AS quantity_option, sum(ordered_quantity) as oocc_sum,  ta.price AS ta_price, ta.name AS ta_name, ta.lifetime, ta.lifetime_comment, ta.note, ta.progress_comment, ta.conclusion , oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price as oa_price, oa.currency, oa.article_no, oa.article_name, oa.article_model, oa.fabricate, oa.comment AS offered_comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'') AS part_of_func_no, evaluation_sum(oa.offered_article_id) AS evaluation_sum, m.name as manufacturer_name,  offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, present_value(oa.offered_article_id) AS present_value , count(addition_order_quantity) as aoocc_count, count(ordered_quantity) as oocc_count, count(agreement_quantity) as aoc_count, sum(p.individual_count) AS individual_count, sum(p.order_count) AS order_count, sum(p.consignation_count) AS consignation_count, sum(received_quantity) AS received_quantity FROM purchase_occurrence('agreement',?,?) p  LEFT JOIN article a ON a.article_id=p.article_id LEFT JOIN tender_article ta ON p.article_id = ta.article_id AND p.tender_id = ta.tender_id , offered_article oa LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id) LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id) LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id)  WHERE oa.offered_article_id=p.offered_article_id  AND oa.offered_article_id =?  GROUP BY a.article_func_no, a.bim_id,  ta.price, ta.name, ta.lifetime, ta.lifetime_comment, ta.note, ta.progress_comment, ta.conclusion , oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price, oa.currency, oa.article_no, oa.article_name, oa.article_model, oa.fabricate, oa.comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no, offered_article_price_correction(oa.offered_article_id), value_to_base_currency(oa.price, oa.currency), present_value(oa.offered_article_id), oa_part_of.alternative_no, m.name ORDER BY COALESCE(a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'')||COALESCE(a.article_func_no, oa.article_no, ''),a.article_func_no)" , new XSharp.__Array(new __Usual[]{(__Usual) oAgr.ID , (__Usual) this.oProject.Number , (__Usual) this.OfferedArticle.ID}) , false);
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }

                // Marks the query as created here, so that it is closed before returning.
                lQuery = true;
            }
            this.nQuantity = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("quantity"));
            this.nQuantityOption = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("quantity_option"));
            this.nIndividualCount = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("individual_count"));
            // 4 is the starting status, and the checks below may replace it, with the first
            // matching branch winning.
            this.StatusIndex = 4;
            this.nQuantityOrder = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("oocc_sum"));
            // For example, order_count 3, consignation_count 3 and received 5 give status 10. With
            // consignation_count 2 this test fails, and the next one gives 11.
            if (Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("order_count")) == Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("consignation_count")) && Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("received_quantity")) > 0)
            {
                // Received purchased Articles
                this.StatusIndex = 10;
            }
            else if (Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("consignation_count")) > 0 && Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("received_quantity")) > 0)
            {
                // Partially received purchased Articles
                this.StatusIndex = 11;
            }
            else if (Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("oocc_count")) > 0)
            {
                // Ordered
                this.StatusIndex = 5; // = PurchaseStatus.Ordered
				// if aoc_count > oocc_count 
				if (Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("aoc_count")) > Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("oocc_count")))
				{
						// Ordered, changes to pruch. agr. needs to be applied to orders 
						this.SubStatusIndex = 1;
				}
            }
            if (lQuery)
            {
                oQuery.Close();
            }
            return true;
        }

        /// <inheritdoc />
		public override bool Save()
        {
            // Only a deleted item writes to the database, and in every other state Save returns
            // true without a query.
            if (this.IsDeleted)
            {
				bool lSuccess;
				Classes.Agreement oAgr;
				Classes.OfferedArticle oOA;
                global::SQLQuery oQuery;

				oOA = (Classes.OfferedArticle) this.oItem;
				oAgr = (Classes.Agreement) this.oOccursIn;
                // Removes all rows of this article under the agreement's tender and ID in one
                // statement, not by occurrence_id.
                oQuery = new global::SQLQuery("DELETE FROM agreement_occurrence WHERE offered_article_id=? AND tender_id=? AND agreement_id=?" , new XSharp.__Array(new __Usual[]{oOA.ID , oAgr.TenderId , oAgr.ID}));
                lSuccess = oQuery.Success;
                oQuery.Close();
                return lSuccess;
            }
            return true;
        }
        #endregion
    }
}

#pragma warning restore 1591
