/*
 * Creates and loads dynamic field data for one offer. Get reads the offer_data rows of the current
 * item's tender and supplier. These are joined with purchase_field for each field's type and
 * ordered by flag, group, element and field number. Element marking is switched off.
 */
using System;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class OfferFieldDataManager : FieldDataManager
	{
		#region Constructors
		public OfferFieldDataManager(Project oProject) : base(oProject)
		{
		}
		#endregion

		public override DynamicFieldData Create(global::SQLQuery oQuery)
		{
			return _Append(new OfferFieldData(oQuery, oProject, oItem));
		}
		public override DynamicFieldData Create(Domain.DynGui.FieldCache oFieldCache)
		{
			return _Append(new OfferFieldData(oFieldCache, oProject, oItem));
		}

		public override __Array Get(System.String cFlagNo)
		{
			// The current item is cast to Offer, so this manager must be bound to an offer.
			Offer oOffer = (Offer)oItem;
			return _Get(cFlagNo, "SELECT d.*, f.type FROM offer_data d NATURAL JOIN purchase_field f WHERE tender_id=? AND supplier_id=? " +
"ORDER BY flag_no, group_no, group_element_no, field_no",
			new __Array(new __Usual[] { oOffer.TenderID, oOffer.SupplierID }));

		}
		public override bool MarkElements
		{
			get
			{
				return false;
			}
		}
	}

}
