/*
 * Holds one row of a purchase summary for an item that occurs in a room. Load reads a single query
 * row and fills the article, tender and offer objects plus a room and a quantity for each stage;
 * the properties only read back what Load stored. Load derives a numeric status in steps, each
 * later step overwriting the earlier ones. It then compares the planned, agreed and ordered rooms
 * to build a move message in cStatus. A stage's quantities are kept only when that stage's room is
 * the occurrence's own room; for any other room, only a Room holding its function number is made.
 */
using System;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class PurchaseSummaryOccurrence : Occurrence
	{
		/// <summary>
		/// Room per stage (planned, previously planned, agreed, ordered, addition order). Null when
		/// the row has no room id for that stage. For a different room, a new Room holding only the
		/// id and function number.
		/// </summary>
		protected Room oPlannedInRoom;
		protected Room oWasPlannedInRoom;
		protected Room oAgreedInRoom;
		protected Room oOrderedInRoom;
		protected Room oAddOrderedInRoom;

		/// <summary>
		/// Quantity texts, empty unless the matching stage room equals the occurrence's room and
		/// the field is not NIL.
		/// </summary>
		protected string cPlannedQuantityGross;
		protected string cPlannedQuantityNet;
		protected string cWasPlannedQuantity;
		protected string cTenderQuantity;
		protected string cTenderQuantityOption;
		protected string cAgreedQuantity;
		protected string cAgreedQuantityOption;
		protected string cOrderedQuantity;
		protected string cAdditionOrderedQuantity;
		protected string cReceivedQuantity;

		protected Article oPlannedArticle;
		protected TenderArticle oTenderArticle;
		protected OfferedArticle oOfferedArticle;

		protected string cStatus;

		
		public virtual string AdditionOrderedQuantity
		{
			get
			{
				return cAdditionOrderedQuantity;
			}
		}
		public virtual string AgreedQuantity
		{
			get
			{
				return cAgreedQuantity;
			}
		}
		public virtual string AgreedQuantityOption
		{
			get
			{
				return cAgreedQuantityOption;
			}
		}
		public virtual OfferedArticle OfferedArticle
		{
			get
			{
				return oOfferedArticle;
			}
		}
		public virtual string OrderedQuantity
		{
			get
			{
				return cOrderedQuantity;
			}
		}
		public virtual Article PlannedArticle
		{
			get
			{
				return oPlannedArticle;
			}
		}
		/// <summary>
		/// Joins gross and net with a slash only when both are non-empty: "4" and "3" give "4/3",
		/// "4" and "" give "4", and two empties give "".
		/// </summary>
		public virtual string PlannedQuantity
		{
			get
			{
				if (XSharp.RT.Functions.Empty(cPlannedQuantityGross) || XSharp.RT.Functions.Empty(cPlannedQuantityNet))
				{
					return cPlannedQuantityGross + cPlannedQuantityNet;
				}
				return cPlannedQuantityGross + "/" + cPlannedQuantityNet;
			}
		}
		public virtual string PlannedQuantityGross
		{
			get
			{
				return cPlannedQuantityGross;
			}
		}
		public virtual string PlannedQuantityNet
		{
			get
			{
				return cPlannedQuantityNet;
			}
		}
		public virtual string ReceivedQuantity
		{
			get
			{
				return cReceivedQuantity;
			}
		}
		/// <summary>
		/// Returns the move message built by Load, not the numeric nStatus.
		/// </summary>
		public override string Status
		{
			get
			{
				return cStatus;
			}
		}
		public virtual TenderArticle TenderArticle
		{
			get
			{
				return oTenderArticle;
			}
		}
		public virtual string TenderQuantity
		{
			get
			{
				return cTenderQuantity;
			}
		}
		public virtual string TenderQuantityOption
		{
			get
			{
				return cTenderQuantityOption;
			}
		}
		public virtual string WasPlannedQuantity
		{
			get
			{
				return cWasPlannedQuantity;
			}
		}

		/// <summary>
		/// NIL maps to an empty string so missing database values show blank; any other value goes
		/// through AsString.
		/// </summary>
		public virtual string __Quantity2String(__Usual n)
		{
			if (n == __Usual._NIL)
				return "";
			return XSharp.RT.Functions.AsString(n);
		}

		/// <summary>
		/// The null-coalescing runs after the base constructor and leaves every quantity text and
		/// cStatus non-null before Load.
		/// </summary>
		public PurchaseSummaryOccurrence(DBItem oItem, DBItem oOccursIn, Domain.EquipmentListType oListType, Project oProject) :
			base(oItem, oOccursIn, oListType, oProject)
		{
			cPlannedQuantityGross = cPlannedQuantityGross ?? "";
			cPlannedQuantityNet = cPlannedQuantityNet ?? "";
			cWasPlannedQuantity = cWasPlannedQuantity ?? "";
			cTenderQuantity = cTenderQuantity ?? "";
			cTenderQuantityOption = cTenderQuantityOption ?? "";
			cAgreedQuantity = cAgreedQuantity ?? "";
			cAgreedQuantityOption = cAgreedQuantityOption ?? "";
			cOrderedQuantity = cOrderedQuantity ?? "";
			cAdditionOrderedQuantity = cAdditionOrderedQuantity ?? "";
			cReceivedQuantity = cReceivedQuantity ?? "";
			cStatus = cStatus ?? "";
		}

        public override Boolean Load(global::SQLQuery oQuery)
        {
            Int32 nId;
            Int32 nPlannedRoom;
            Int32 nWasPlannedRoom;
            Int32 nAgreedRoom;
            Int32 nOrderedRoom;
            Int32 nAddOrderRoom;
            Tender oTender;
            Offer oOffer;
            Room oRoom;

            // The occurrence must be in a Room, since an explicit cast of any other type throws.
            oRoom = (Room)(object)oOccursIn;
            nId = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("article_id"));
            // A planned article sets status 99; the checks below can overwrite it.
            if (nId != 0)
            {
                oPlannedArticle = new Article(Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("article_id")), oProject, null, false);
                oPlannedArticle.ArticleNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("article_func_no"));
                oPlannedArticle.Name = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("planned_article_name"));
                nStatus = 99;
            }

            nId = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("occurrence_id"));
            // A non-zero occurrence id replaces the planned article with a TenderArticle built
            // from the same row and sets status 2.
            if (nId != 0)
            {
                oTender = new Tender(Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("tender_id")), "", 0, oProject, __Usual._NIL);
                oTenderArticle = new TenderArticle(oProject, oQuery, oTender, false);
                oTenderArticle.ArticleNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("article_func_no"));
                oTenderArticle.Name = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("planned_article_name"));
                oPlannedArticle = oTenderArticle;
                nStatus = 2;
            }

            // A non-zero offered article id builds an offer from the supplier and tender ids,
            // overwriting status 2 or 99.
            nId = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("offered_article_id"));
            if (nId != 0)
            {
                oOffer = new Offer(Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("supplier_id")), Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("tender_id")), "", oProject, false);
                // oTenderArticle is still null here when the row had no occurrence id.
                oOfferedArticle = new OfferedArticle(nId, oProject, oOffer, oTenderArticle);
                oOfferedArticle.SupplierName = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("supplier_name"));
                oOfferedArticle.ModelNo = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("supplier_article_no"));
                oOfferedArticle.Name = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("supplier_article_name"));
                // Status 5 when ordered_quantity is present, otherwise 4.
                if (oQuery.FieldGetByName("ordered_quantity") != __Usual._NIL)
                {
                    nStatus = 5;
                }
                else
                {
                    nStatus = 4;
                }
            }
            else if (Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("offered_article_id")) != 0)
            {
                nId = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("offered_article_id"));
                oOffer = new Offer(Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("supplier_id")), Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("tender_id")), "", oProject, false);
                oOfferedArticle = new OfferedArticle(nId, oProject, oOffer, oTenderArticle);
                oOfferedArticle.SupplierName = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("supplier_name"));
                oOfferedArticle.ModelNo = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("supplier_article_no"));
                oOfferedArticle.Name = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("supplier_article_name"));
                nStatus = 6;
            }

            // The received quantity is read whichever room the stages point to.
            cReceivedQuantity = __Quantity2String(oQuery.FieldGetByName("received_quantity"));
            // When every order is consigned, status becomes 10 and overrides every earlier value;
            // otherwise any consignation gives 11.
            var nOrderCount = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("order_count"));
            // For example, order_count 3 with consignation_count 3 gives 10, and 3 with 1 gives
            // 11. Counts of 0 and 0 leave the earlier status. The order_count > 0 test keeps a row
            // without orders from matching zero consignations.
            if (nOrderCount > 0 && nOrderCount == Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("consignation_count")))
            {
                nStatus = 10;
            }
            else
            {
                if (Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("consignation_count")) > 0)
                {
                    nStatus = 11;
                }
            }

            // Reset so that a reused object does not keep a message from an earlier row.
            cStatus = "";
            nPlannedRoom = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("planned_room"));
            if (nPlannedRoom != 0)
            {
                if (nPlannedRoom != oRoom.ID)
                {
                    oPlannedInRoom = new Room(nPlannedRoom, oProject, null, false);
                    oPlannedInRoom.RoomFunctionNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("pr_room_func_no"));
                }
                else
                {
                    oPlannedInRoom = oRoom;
                    cPlannedQuantityGross = __Quantity2String(oQuery.FieldGetByName("planned_quantity_gross"));
                    cPlannedQuantityNet = __Quantity2String(oQuery.FieldGetByName("planned_quantity_net"));
                }
            }

            nWasPlannedRoom = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("was_planned_room"));
            if (nWasPlannedRoom != 0)
            {
                // When the previously planned room is this room, the tender quantity and option
                // are read along with the earlier planned quantity.
                if (nWasPlannedRoom != oRoom.ID)
                {
                    oWasPlannedInRoom = new Room(nWasPlannedRoom, oProject, null, false);
                    oWasPlannedInRoom.RoomFunctionNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("wr_room_func_no"));
                }
                else
                {
                    cWasPlannedQuantity = __Quantity2String(oQuery.FieldGetByName("was_planned_quantity"));
                    cTenderQuantity = __Quantity2String(oQuery.FieldGetByName("tender_quantity"));
                    cTenderQuantityOption = __Quantity2String(oQuery.FieldGetByName("tender_quantity_option"));
                }
            }

            nAgreedRoom = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("agreement_room"));
            if (nAgreedRoom != 0)
            {
                if (nAgreedRoom != oRoom.ID)
                {
                    oAgreedInRoom = new Room(nAgreedRoom, oProject, null, false);
                    oAgreedInRoom.RoomFunctionNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("ar_room_func_no"));
                }
                else
                {
                    oAgreedInRoom = oRoom;
                    cAgreedQuantity = __Quantity2String(oQuery.FieldGetByName("agreement_quantity"));
                    cAgreedQuantityOption = __Quantity2String(oQuery.FieldGetByName("agreement_quantity_option"));
                }
            }

            // The ordered quantity is kept only for this room; the ordered room also feeds the
            // move messages below.
            nOrderedRoom = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("ordered_room"));
            if (nOrderedRoom != 0)
            {
                if (nOrderedRoom != oRoom.ID)
                {
                    oOrderedInRoom = new Room(nOrderedRoom, oProject, null, false);
                    oOrderedInRoom.RoomFunctionNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("ordered_room_func_no"));
                }
                else
                {
                    oOrderedInRoom = oRoom;
                    cOrderedQuantity = __Quantity2String(oQuery.FieldGetByName("ordered_quantity"));
                }
            }

            nAddOrderRoom = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("addition_order_room"));
            if (nAddOrderRoom != 0)
            {
                // The addition quantity is read only when the addition order was placed in this room.
                if (nAddOrderRoom != oRoom.ID)
                {
                    oAddOrderedInRoom = new Room(nAddOrderRoom, oProject, null, false);
                    oAddOrderedInRoom.RoomFunctionNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("aor_room_func_no"));
                }
                else
                {
                    oAddOrderedInRoom = oRoom;
                    cAdditionOrderedQuantity = __Quantity2String(oQuery.FieldGetByName("addition_order_quantity"));
                }
            }

            // Messages are assigned in order and each overwrites the last, so the final match
            // wins. For example, with planned 5, agreed 5 and ordered 8, the agreement check is
            // skipped, the ordering check gives planned-to-ordered, and then agreed 5 against
            // ordered 8 gives agreed-to-ordered.
            if (nPlannedRoom != 0)
            {
                if (nAgreedRoom != 0 && nPlannedRoom != nAgreedRoom)
                {
                    // oPlannedInRoom and oAgreedInRoom are set here because both room ids are
                    // non-zero.
                    cStatus = "Flyttet i avtale fra " + oPlannedInRoom.RoomFunctionNumber + " til " + oAgreedInRoom.RoomFunctionNumber;
                }

                if (nOrderedRoom != 0 && nPlannedRoom != nOrderedRoom)
                {
                    cStatus = "Flyttet i bestilling fra " + oPlannedInRoom.RoomFunctionNumber + " til " + oOrderedInRoom.RoomFunctionNumber;
                }
            }

            // Applies even when no planned room exists.
            if (nAgreedRoom != 0 && nOrderedRoom != 0 && nAgreedRoom != nOrderedRoom)
            {
                cStatus = "Flyttet i bestilling fra " + oAgreedInRoom.RoomFunctionNumber + " til " + oOrderedInRoom.RoomFunctionNumber;
            }

            // Returns true on every path that reaches here.
            return true;
        }
    }
}
