/*
 * Limits a log view to one standard room by adding an s.id condition to the search restriction,
 * labelled with the room's function number. Any other object type returns false.
 */
using System;
using XSharp;
using Languages;

namespace Torvoza.Galtenix.Classes
{
    public class LogRecordManagerSimpleStdRoomLogs : LogRecordManagerSimpleLogs
    {
		public LogRecordManagerSimpleStdRoomLogs(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType)
			: base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType)
		{
		}


        public override bool LimitToObject(
            Object oLimitToObject,
            SearchViewWindowResult oRestriction,
            bool lRestrictionAdded)
        {
            if (XSharp.RT.Functions.IsInstanceOfUsual(oLimitToObject, (string)global::h._standardroom))
            {
                // When the restriction is already present, nothing is appended, which avoids a
                // second s.id condition. True is still returned because the object type matched.
                if (!lRestrictionAdded)
                {
                    StandardRoom oStdRoom = (StandardRoom)oLimitToObject;
                    oRestriction.AddWhereCondition("AND", "s.id=?", new __Array(new __Usual[] { oStdRoom.ID }), Language.GetLang("LANG_STANDARD_ROOM"), Language.GetLang("LANG_SEARCH_EQUALS"), oStdRoom.RoomFunctionNumber);
                }
                return true;
            }
            else return false;
        }
    }
}
