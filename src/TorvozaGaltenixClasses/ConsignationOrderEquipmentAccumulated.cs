/*
 * Sums all consignation rows of one offered article in one order into a single object and reuses
 * the bulk-edit Save of its base class. The constructor sets the restriction to that order and
 * article. Load reads the received and ordered quantities, the counts, the follow-up flag and the
 * shared status from an aggregate query, then turns the counts into a status index and received
 * state.
 */
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
    public partial class ConsignationOrderEquipmentAccumulated : ConsignationMultipleEditOccurrence
    {
        /// <summary>The accumulated occurrence of an item (oItem) in a purchase item (oOccursIn).</summary>
        public ConsignationOrderEquipmentAccumulated(DBItem oItem, DBItem oOccursIn, Project oProject) : base(oItem, oOccursIn, oProject)
        {
            // Placeholder order matches the array: the order id from oOccursIn first, then the
            // offered article id from oItem.
            cItemRestrictionQueryPart = " ooc.order_id = ? AND offered_article_id = ? ";
            aItemRestrictionQueryPart = new __Array(new __Usual[] { oOccursIn.ID, oItem.ID });
        }

        protected int nOrderedQuantity = 0;

        protected bool lAnyFollowup = false;

        protected string cCommonStatus = "";

        public virtual string AnyFolloupText
        {
            get
            {
                if (lAnyFollowup)
                {
                    return Languages.Language.GetLang("LANG_YES");
                }
                return "";
            }
        }

        public virtual string CommonStatus
        {
            get
            {
                return cCommonStatus;
            }
        }

        public virtual OfferedArticle OfferedArticle
        {
            get
            {
                return (OfferedArticle)oItem;
            }
        }

        public virtual int OrderedQuantity
        {
            get
            {
                return nOrderedQuantity;
            }
            set
            {
                if (nOrderedQuantity != value)
                {
                    lHasChanged = true;
                    nOrderedQuantity = value;
                }
            }
        }

        public override bool Load(SQLQuery oQuery)
        {
            bool lDidLoad = false;
            ConsignationManager oConsignmentManager;
            int nReceivedCount = 0, nOrderCount = 0;
            string cQuery = "";

            // Without a query, Load runs the manager's aggregate query for this order and article,
            // using the addition-order variant when lInAdditionOrder is set.
            if (Empty(oQuery))
            {
                oConsignmentManager = (ConsignationManager)oProject.ConsignationManager;

                if (lInAdditionOrder)
                {
                    cQuery = oConsignmentManager.SingleAdditionOrderAccumulatedQuery;
                }
                else
                {
                    cQuery = oConsignmentManager.SingleOrderAccumulatedQuery;
                }

                oQuery = new SQLQuery(cQuery, new __Array(new __Usual[] { oOccursIn.ID, this.OfferedArticle.ID }));
                if (!oQuery.Success || oQuery.EOF)
                {
                    oQuery.Close();
                    return false;
                }

                lDidLoad = true;
            }

            this.Quantity = FromDBToInt(oQuery.FieldGetByName("quantity_received"));
            this.OrderedQuantity = FromDBToInt(oQuery.FieldGetByName("quantity_ordered"));

            nReceivedCount = FromDBToInt(oQuery.FieldGetByName("received_count"));
            nOrderCount = FromDBToInt(oQuery.FieldGetByName("order_count"));

            lAnyFollowup = FromDBToLogic(oQuery.FieldGetByName("any_followup"));
            // A common status is shown only when every ordered row was received. For example, 2
            // received of 3 gives an empty text.
            cCommonStatus = nReceivedCount == nOrderCount ? FromDBToString(oQuery.FieldGetByName("common_status")) : "";

            // The OrderedQuantity setter above raises lHasChanged, so the flag is cleared here to
            // keep loaded values from counting as edits.
            this.HasChanged = false;
            // When some rows are received, the index is 10 if only part of the order rows are
            // received and 9 if all are; for example, 2 of 3 gives 10. When none are received, it
            // is 6 in an addition order and 5 otherwise. lReceived lets a later Received = false
            // delete the rows.
            if (nReceivedCount > 0)
            {
                if (nReceivedCount < nOrderCount)
                {
                    this.StatusIndex = 10;
                }
                else
                {
                    this.StatusIndex = 9;
                }

                this.lReceived = true;
            }
            else
            {
                if (lInAdditionOrder)
                {
                    this.StatusIndex = 6;
                }
                else
                {
                    this.StatusIndex = 5;
                }

                this.lReceived = false;
            }

            // Only a query opened here is closed; a query passed in is left to the caller.
            if (lDidLoad)
            {
                oQuery.Close();
            }

            return true;
        }

    }
}
