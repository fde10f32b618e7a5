/*
 * Builds and loads order field data for the manager's current item. Both Create overloads wrap a
 * new OrderFieldData around that item and register it via _Append, and Get reads the order's
 * stored field values.
 */
using Domain.DynGui;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class OrderFieldDataManager : FieldDataManager
	{
		public OrderFieldDataManager(Project oProject) : base(oProject)
		{

		}

		#region OverWrites
		public override DynamicFieldData Create(SQLQuery oQuery)
		{
			return _Append(new OrderFieldData(oQuery, oProject, oItem));
		}

		public override DynamicFieldData Create(FieldCache oFieldCache)
		{
			return _Append(new OrderFieldData(oFieldCache, oProject, oItem));
		}

		public override __Array Get(string cFlagNo)
		{
			Order o = (Order)oItem;
			// Consignation placements are excluded; the three parameters bind in order to the
			// tender, agreement and order IDs.
			return _Get(cFlagNo, "SELECT d.*, f.type FROM order_data d NATURAL JOIN purchase_field f JOIN purchase_flag flag USING (flag_no) WHERE flag.placement NOT ILIKE 'consignation%' AND tender_id=? AND agreement_id=? AND order_id=? ORDER BY flag_no, group_no, group_element_no, field_no", new __Array(new dynamic[] { o.TenderId, o.AgreementId, o.ID }));
		}

		public override bool MarkElements
		{
			get
			{
				return false;
			}
		}
		#endregion
	}
}
