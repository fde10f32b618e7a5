/*
 * Builds the SQL that lists locked orders, and turns each result row into an order object placed
 * under its agreement and tender. Create looks up tenders, agreements, suppliers and orders in the
 * consignation manager's hash maps, which are keyed by id, and adds any new objects to them so
 * later rows reuse them. The query's status_1..status_n columns match ConsignationOrderStatusTypes
 * by position, so Query and Create must see the same list. SetFilter must run before Query is read
 * for its condition to be included.
 */
using System;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class ConsignationOrderLevelItemFactory : LevelItemFactory
	{
		/// <summary>
		/// Extra condition appended right after "WHERE o.locked IS TRUE"; while it is still null,
		/// concatenation adds nothing, so no filter applies.
		/// </summary>
		protected string cWhere;

		public ConsignationOrderLevelItemFactory(Project oProject) : base(oProject)
		{
		}

		public override string Query
		{
			get
			{
				string cQuery = "";
				cQuery = "SELECT o.agreement_id AS agreement_id, o.order_id, o.no AS order_no, o.name AS order_name, o.locked, o.delivery_date, o.confirmed_delivery_date, " +
						 "o.received_date, o.consignation_comment, o.supplier_comment, t.name AS tender_name, t.tender_id, t.tender_no, t.tender_structure_id, " +
						 "s.*, a.no AS agreement_no, a.name AS agreement_name, " +
						 "CASE WHEN ao.order_id IS NOT NULL THEN TRUE ELSE FALSE END AS addition_order ";
				__Array aStatusTypes = ((ConsignationManager)oProject.ConsignationManager).ConsignationOrderStatusTypes;
				int ni = 1;
				int nCount = (int)ALen(aStatusTypes);

				// Adds one subquery column per status type, named by its 1-based position; with
				// two types the query gets status_1 and status_2.
				while (ni <= nCount)
				{
					cQuery += ", (SELECT status FROM consignation_order_status_value WHERE order_id=o.order_id ";
					// The type name is the first element of each inner array, with single quotes
					// doubled so it stays a valid SQL literal.
					cQuery += "AND type='" + AsString(((__Array)aStatusTypes[ni - 1])[0]).Replace("'", "''") + "') AS status_" + AsString(ni) + " ";
					ni++;
				}

				cQuery += " FROM tender_order o " +
						  "JOIN tender t USING (tender_id) " +
						  "JOIN agreement a USING (agreement_id, tender_id) " +
						  "JOIN supplier s USING (supplier_id) " +
						  "LEFT JOIN tender_addition_order ao USING (order_id, tender_id, agreement_id) " +
						  "WHERE o.locked IS TRUE";
				cQuery += cWhere;
				cQuery += " ORDER BY o.no";

				return cQuery;
			}
		}

		public override LevelItem Create(SQLQuery oQuery, Project oProject)
		{
			if (oQuery == null)
			{
				return null;
			}

			Order oOrder;
			Tender oTender = null;
			Agreement oAgreement = null;
			Offer oOffer;
			Supplier oSupplier;

			ConsignationManager oConsignMgr = (ConsignationManager)this.oProject.ConsignationManager;
			oConsignMgr.LoadConsignationOrderStatus();

			HashMap oTenderHM = oConsignMgr.Tenders;
			HashMap oAgreementHM = oConsignMgr.Agreements;
			HashMap oOrderHM = oConsignMgr.Orders;
			HashMap oSupplierHM = oConsignMgr.Suppliers;
			int nId;

			nId = (int)oQuery.FieldGetByName("order_id");
			// An order already cached is returned as is, and the rest of this row is ignored.
			if (oOrderHM.ContainsKey((uint)nId))
			{
				return (LevelItem)__Usual.ToObject(oOrderHM.Get((uint)nId));
			}

			//Load tender
			nId = (int)oQuery.FieldGetByName("agreement_id");
			// A cached agreement also supplies its tender; otherwise the tender is looked up by
			// tender_id.
			if (oAgreementHM.ContainsKey((uint)nId))
			{
				oAgreement = (Agreement)__Usual.ToObject(oAgreementHM.Get((uint)nId));
				oTender = oAgreement.Tender;
			}
			else
			{
				nId = (int)oQuery.FieldGetByName("tender_id");
				if (oTenderHM.ContainsKey((uint)nId))
				{
					oTender = (Tender)__Usual.ToObject(oTenderHM.Get((uint)nId));
				}
			}

			// Reached when neither lookup found a tender; it is built from this row's columns and
			// cached by tender_id.
			if (oTender == null)
			{
				oTender = new Tender(oQuery.FieldGetByName("tender_id"),
									 FromDBToString(oQuery.FieldGetByName("tender_name")),
									 FromDBToInt(oQuery.FieldGetByName("tender_structure_id")),
									 new __Usual(oProject),
									 FromDBToString(oQuery.FieldGetByName("tender_no")));
				oTenderHM.Put((uint)oQuery.FieldGetByName("tender_id"), new __Usual(oTender));
			}

			// For a new agreement, an offer linking supplier and tender is built first and
			// attached to the tender, then the agreement is built, attached and cached.
			if (oAgreement == null)
			{
				oOffer = new Offer(FromDBToInt(oQuery.FieldGetByName("supplier_id")),
								   FromDBToInt(oQuery.FieldGetByName("tender_id")),
								   "",
								   new __Usual(oProject),
								   false);

				if (oSupplierHM.ContainsKey((uint)oQuery.FieldGetByName("supplier_id")))
				{
					oSupplier = (Supplier)__Usual.ToObject(oSupplierHM.Get((uint)oQuery.FieldGetByName("supplier_id")));
				}
				else
				{
					// An uncached supplier is built from the current row, which carries supplier
					// columns through s.*.
					oSupplier = new Supplier(new __Usual(oProject), __Usual._NIL, new __Usual(oQuery));
					oSupplierHM.Put((uint)oQuery.FieldGetByName("supplier_id"), new __Usual(oSupplier));
				}

				oOffer.Supplier = oSupplier;
				oTender.AppendChild(oOffer);

				//Load agreement
				oAgreement = new Agreement(FromDBToInt(oQuery.FieldGetByName("agreement_id")),
										   FromDBToInt(oQuery.FieldGetByName("supplier_id")),
										   FromDBToInt(oQuery.FieldGetByName("tender_id")),
										   FromDBToString(oQuery.FieldGetByName("agreement_no")),
										   FromDBToString(oQuery.FieldGetByName("agreement_name")),
										   new __Usual(oProject));
				oAgreement.Offer = oOffer;
				oTender.AppendChild(oAgreement);
				oAgreementHM.Put((uint)FromDBToInt(oQuery.FieldGetByName("agreement_id")), new __Usual(oAgreement));
			}

			//Add additional order --------------------------
			if (FromDBToLogic(oQuery.FieldGetByName("addition_order")))
			{
				oOrder = new AdditionOrder(oQuery.FieldGetByName("order_id"),
										   FromDBToString(oQuery.FieldGetByName("order_no")),
										   FromDBToString(oQuery.FieldGetByName("order_name")),
										   oQuery.FieldGetByName("agreement_id"),
										   oQuery.FieldGetByName("tender_id"),
										   new __Usual(oProject));
			}
			else
			{
				oOrder = new Order(oQuery.FieldGetByName("order_id"),
								   FromDBToString(oQuery.FieldGetByName("order_no")),
								   FromDBToString(oQuery.FieldGetByName("order_name")),
								   oQuery.FieldGetByName("agreement_id"),
								   oQuery.FieldGetByName("tender_id"),
								   new __Usual(oProject));
			}

			// Every new order hangs under an agreement, which by this point is either cached or
			// just created.
			oAgreement.AppendChild(oOrder);

			oOrder.DeliveryDate = FromDBToDate(oQuery.FieldGetByName("delivery_date"));
			oOrder.Locked = FromDBToLogic(oQuery.FieldGetByName("locked"));
			oOrder.ConfirmedDeliveryDate = FromDBToDate(oQuery.FieldGetByName("confirmed_delivery_date"));
			oOrder.ReceivedDate = FromDBToDate(oQuery.FieldGetByName("received_date"));

			//Comments
			oOrder.ConsignationComment = FromDBToString(oQuery.FieldGetByName("consignation_comment"));
			oOrder.ConsignationSupplierComment = FromDBToString(oQuery.FieldGetByName("supplier_comment"));

			//Set status ------------------------------------
			__Array aStatus = oConsignMgr.ConsignationOrderStatusTypes;
			uint nStatusLen = ALen(aStatus);
			// The 1-based loop index rebuilds the same status_n column names that Query generated.
			for (uint nStatus = 1; nStatus <= nStatusLen; nStatus++)
			{
				oOrder.SetStatus(((__Array)aStatus[(int)nStatus - 1])[0], oQuery.FieldGetByName("status_" + AsString(nStatus)));
			}
			// Setting statuses from stored values must not count as an edit, so the change flag is
			// reset afterwards.
			oOrder.StatusChanged = false;
			oOrder.StatusLoaded = true;

			//------------------
			oOrder.IsEmpty = false;
			oOrder.HasChanged = false;
			// Cached so later rows with the same order_id return this instance.
			oOrderHM.Put((uint)oQuery.FieldGetByName("order_id"), new __Usual(oOrder));

			return oOrder;
		}

		public virtual void SetFilter(__Array aAttributes, string cFilter, bool lExact)
		{
			DbFilter oDBF;

			oDBF = new DbFilter();
			// An empty filter becomes "*"; when not exact it is wrapped, so "abc" becomes "*abc*".
			if (Empty(cFilter))
			{
				cFilter = "*";
			}
			if (!lExact)
			{
				cFilter = "*" + cFilter + "*";
			}

			oDBF.AddStringFilterMultiple(aAttributes, cFilter);
			// Replaces any earlier condition rather than adding to it; the attribute conditions
			// are joined with OR, and their parameter values go to aExtraParams.
			cWhere = " AND " + oDBF.GetWhereClauseOR();
			aExtraParams = oDBF.GetParams();
		}
	}
}
