/*
 * Limits purchase logs to one tender group. For a TenderGroup it adds a condition matching the
 * group's ID against t.level_id, labelled with the LANG_TENDER_GROUP and LANG_SEARCH_EQUALS
 * captions and the group's Label, and returns true. For any other object it returns false.
 */
using System;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class LogRecordManagerSimpleTenderGroup : LogRecordManagerSimplePurchase
    {
		public LogRecordManagerSimpleTenderGroup(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType, string cFlagPlacement)
			: base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType, cFlagPlacement)
		{
		}


        public override bool LimitToObject(
            Object oLimitToObject,
            SearchViewWindowResult oRestriction,
            bool lRestrictionAdded)
        {
            // lRestrictionAdded is not consulted, so each matching call appends the condition
            // again.
            if (XSharp.RT.Functions.IsInstanceOfUsual(oLimitToObject, (string)global::h._tendergroup))
            {
                TenderGroup oTenderGroup = (TenderGroup)oLimitToObject;
                oRestriction.AddWhereCondition("AND", "t.level_id=?", new __Array(new __Usual[] { oTenderGroup.ID }), Languages.Language.GetLang("LANG_TENDER_GROUP"), Languages.Language.GetLang("LANG_SEARCH_EQUALS"), oTenderGroup.Label);
                return true;
            }
            else return false;
        }
    }
}
