/*
 * Standard-room logs that open their records through the project's RFP window cache instead of the
 * cache the inherited manager supplies. LimitToObject and everything else come unchanged from
 * LogRecordManagerSimpleStdRoomLogs.
 */
namespace Torvoza.Galtenix.Classes
{
    public class LogRecordManagerSimpleStdRoomRFPLogs : LogRecordManagerSimpleStdRoomLogs
    {
		public LogRecordManagerSimpleStdRoomRFPLogs(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType)
			: base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType)
		{
		}


        public override Domain.DynGui.WindowCache WindowCache
        {
            get
            {
                return oProject.RFPWindowCache;
            }
        }
    }
}
