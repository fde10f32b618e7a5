/*
 * Binds an offer's dynamic field values to the offer_data table, keyed by tender_id and
 * supplier_id. The query-based constructor also passes the project's TenderWindowCache.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class OfferFieldData : DynamicFieldData
	{
		#region Constructors
		public OfferFieldData(global::SQLQuery oQuery, Project oProject, DBItem oItem) : base(oQuery, oProject, oItem, oProject.TenderWindowCache)
		{
		}
		public OfferFieldData(Domain.DynGui.FieldCache oFC, Project oProject, DBItem oItem) : base(oFC, oProject, oItem)
		{
		}
		#endregion

		public override void InitializeSettings(DBItem oItem)
		{
			// Items that fail the check leave the settings unset.
			if (!_CheckItem(oItem, global::h._offer))
			{
				return;
			}
			Offer oOffer = (Offer)oItem;
			aIdParams = new __Array(new __Usual[] { "tender_id", "supplier_id" });
			aIdValues = new __Array(new __Usual[] { oOffer.TenderID, oOffer.SupplierID });
			cDataTable = "offer_data";
		}
	}

}
