/*
 * Purchase log manager that can be limited to one offer, identified by its tender and supplier.
 */
using XSharp;
using XSharp.Core;
using Library_XSharp;
using System.Windows;
using Domain.DynGui;
using Languages;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerSimpleOffer : LogRecordManagerSimplePurchase
	{
		public LogRecordManagerSimpleOffer(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType, string cFlagPlacement)
			: base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType, cFlagPlacement)
		{
		}


		public override bool LimitToObject(object oLimitToObject, SearchViewWindowResult oRestriction, bool lRestrictionAdded)
		{
			// Objects other than an offer leave the restriction unchanged and return false.
			if (XSharp.RT.Functions.IsInstanceOfUsual(oLimitToObject, (string)h._offer))
			{
				var oLimit = (Offer)oLimitToObject;
				// The alias t must be defined by this manager's cFromClause.
				oRestriction.AddWhereCondition("AND", "t.tender_id=? AND t.supplier_id=?", new __Array(new __Usual[] { oLimit.TenderID, oLimit.SupplierID }),
					Language.GetLang("LANG_OFFER"), Language.GetLang("LANG_SEARCH_EQUALS"), oLimit.Label);
				return true;
			}
			return false;
		}

	}
}
