/*
 * Builds offer tree items for a project. Query returns one row per offer across all of the
 * project's tenders, ordered by offer number and then supplier name. Create turns each row into an
 * existing offer with its supplier already filled.
 */
using System;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class OfferLevelItemFactory : LevelItemFactory
	{
		public override System.String Query
		{
			get
			{
				return "SELECT o.tender_id, o.no, s.* FROM supplier s JOIN offer o USING (supplier_id) " +
"JOIN tender USING (tender_id) WHERE project_id=? ORDER BY o.no, s.name";
			}
		}

		public override LevelItem Create(global::SQLQuery oQuery, Project oProject)
		{
			Offer oOffer;
			if (XSharp.RT.Functions.Empty(oQuery))
			{
				return null;
			}
			// The name column comes from the supplier's columns, so the offer is named after its
			// supplier.
			oOffer = new Offer(oQuery.FieldGetByName("supplier_id"), oQuery.FieldGetByName("tender_id"), oQuery.FieldGetByName("name"), oProject, false);
			// The supplier is built from the same row, so the Supplier getter does not load it
			// again.
			oOffer.Supplier = new Supplier(oProject, __Usual._NIL, oQuery);
			// No is set through the property. A nonzero number therefore also sets lHasChanged on
			// the offer.
			oOffer.No = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("no"));
			return oOffer;
		}
	}

}
