/*
 * Reads consignation field data for an order through the base class's _Get, keeping only the flags
 * placed for consignation or for the order.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class ConsignationFieldDataManager : OrderFieldDataManager
	{
		public ConsignationFieldDataManager(Project oProject) : base(oProject)
		{
		}

		public override __Array Get(string cFlagNo)
		{
			// oItem must hold an Order, whose tender id, agreement id and id fill the three
			// placeholders.
			Order oOrder = (Order)oItem;

			return this._Get(cFlagNo, "SELECT d.*, f.type " +
									"FROM order_data d " +
									"NATURAL JOIN purchase_field f " +
									"JOIN purchase_flag flag USING (flag_no) " +
									"WHERE (flag.placement ILIKE 'consignation%' or flag.placement ILIKE 'order') " +
									"AND tender_id=? " +
									"AND agreement_id=? " +
									"AND order_id=? " +
									"ORDER BY flag_no, group_no, group_element_no, field_no",
									new __Array(new __Usual[] { oOrder.TenderId, oOrder.AgreementId, oOrder.ID }));
		}
	}
}
