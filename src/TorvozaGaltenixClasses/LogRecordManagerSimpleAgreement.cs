/*
 * Purchase log manager that can be limited to a single agreement.
 */
using XSharp;
using XSharp.Core;
using Library_XSharp;
using System.Windows;
using Domain.DynGui;
using Languages;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerSimpleAgreement : LogRecordManagerSimplePurchase
	{
		public LogRecordManagerSimpleAgreement(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType, string cFlagPlacement)
			: base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType, cFlagPlacement)
		{
		}


		public override bool LimitToObject(object oLimitToObject, SearchViewWindowResult oRestriction, bool lRestrictionAdded)
		{
			// When the object passes the agreement instance check, the log is narrowed by tender
			// and agreement ids; any other object leaves the restriction unchanged and returns
			// false.
			if (XSharp.RT.Functions.IsInstanceOfUsual(oLimitToObject, (string)h._agreement))
			{
				var oLimit = (Agreement)oLimitToObject;
				// The alias a must be defined by the cFromClause this manager was given.
				oRestriction.AddWhereCondition("AND", "a.tender_id=? AND a.agreement_id=?", new __Array(new __Usual[] { oLimit.TenderId, oLimit.ID }),
					Language.GetLang("LANG_AGREEMENT"), Language.GetLang("LANG_SEARCH_EQUALS"), oLimit.Label);
				return true;
			}
			return false;
		}

	}
}
