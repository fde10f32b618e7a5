using XSharp;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// All equipment of one order (or addition order) as one accumulated item, so the consignation
	/// detail dialog edits them as a single set (ConsignationOccurrenceTopWindow.EditAll). Save
	/// restricts its insert, update and delete to the order's occurrences.
	/// </summary>
	public class ConsignationOrderLevelEquipmentAccumulated : ConsignationMultipleEditOccurrence
	{
		public ConsignationOrderLevelEquipmentAccumulated(__Usual oItem, __Usual oOrder, Project oProject)
			: base((DBItem)__Usual.ToObject(oItem), (DBItem)__Usual.ToObject(oOrder), oProject)
		{
			cItemRestrictionQueryPart = " ooc.order_id = ? ";
			aItemRestrictionQueryPart = new __Array(new __Usual[] { ((DBItem)__Usual.ToObject(oOrder)).ID });
		}
	}
}
