/*
 * Purchase log manager that can be limited to one order, identified by its tender, agreement and
 * order ids.
 */
using XSharp;
using XSharp.Core;
using Library_XSharp;
using System.Windows;
using Domain.DynGui;
using Languages;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerSimpleOrder : LogRecordManagerSimplePurchase
	{
		public LogRecordManagerSimpleOrder(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType, string cFlagPlacement)
			: base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType, cFlagPlacement)
		{
		}


		public override bool LimitToObject(object oLimitToObject, SearchViewWindowResult oRestriction, bool lRestrictionAdded)
		{
			// Both an order and an addition order are accepted, and either is handled as an Order.
			if (XSharp.RT.Functions.IsInstanceOfUsual(oLimitToObject, (string)h._order) || XSharp.RT.Functions.IsInstanceOf(oLimitToObject, (string)h._additionorder))
			{
				var oLimit = (Order)oLimitToObject;
				// The alias o must be defined by this manager's cFromClause.
				oRestriction.AddWhereCondition("AND", "o.tender_id=? AND o.agreement_id=? AND o.order_id=?", new __Array(new __Usual[] { oLimit.TenderId, oLimit.AgreementId, oLimit.ID }),
					Language.GetLang("LANG_ORDER"), Language.GetLang("LANG_SEARCH_EQUALS"), oLimit.Label);
				return true;
			}
			return false;
		}
	}
}
