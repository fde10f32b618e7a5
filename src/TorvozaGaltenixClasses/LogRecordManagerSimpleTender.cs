/*
 * Limits purchase logs to one tender. For a Tender it adds a t.tender_id condition, labelled with
 * the LANG_TENDER and LANG_SEARCH_EQUALS captions and the tender's Label, and returns true; for
 * any other object it returns false.
 */
using System;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class LogRecordManagerSimpleTender : LogRecordManagerSimplePurchase
    {
		public LogRecordManagerSimpleTender(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType, string cFlagPlacement)
			: base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType, cFlagPlacement)
		{
		}


        public override bool LimitToObject(
            Object oLimitToObject,
            SearchViewWindowResult oRestriction,
            bool lRestrictionAdded)
        {
            // lRestrictionAdded is not consulted here, so each matching call appends the condition
            // again.
            if (XSharp.RT.Functions.IsInstanceOfUsual(oLimitToObject, (string)global::h._tender))
            {
                Tender oTender = (Tender)oLimitToObject;
                oRestriction.AddWhereCondition("AND", "t.tender_id=?", new __Array(new __Usual[] { oTender.ID }), Languages.Language.GetLang("LANG_TENDER"), Languages.Language.GetLang("LANG_SEARCH_EQUALS"), oTender.Label);
                return true;
            }
            else return false;
        }
    }
}
