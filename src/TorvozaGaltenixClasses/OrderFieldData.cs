/*
 * Identifies one order's rows in order_data for the dynamic field base class, keyed by tender,
 * agreement and order IDs.
 */
using Domain.DynGui;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class OrderFieldData : DynamicFieldData
	{
		public OrderFieldData(SQLQuery oQuery, Project oProject, DBItem oItem) : base(oQuery, oProject, oItem, oProject.TenderWindowCache)
		{

		}

		public OrderFieldData(FieldCache oFC, Project oProject, DBItem oItem) : base(oFC, oProject, oItem)
		{

		}

		#region OverWrites
		public override void InitializeSettings(DBItem oItem)
		{
			if (!_CheckItem(oItem, h._order))
			{
				return;
			}

			Order o = (Order)oItem;
			// Names and values pair up by position, so the two arrays must keep the same order.
			aIdParams = new __Array(new dynamic[] { "tender_id", "agreement_id", "order_id" });
			aIdValues = new __Array(new dynamic[] { o.TenderId, o.AgreementId, o.ID });
			cDataTable = "order_data";
		}
		#endregion
	}
}
