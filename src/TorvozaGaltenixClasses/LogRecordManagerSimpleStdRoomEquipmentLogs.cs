/*
 * Shows standard-room logs for one equipment list type. Every log query gets an extra
 * equipment_list_type_id condition before the inherited query building runs, and ToString returns
 * the view subtype.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class LogRecordManagerSimpleStdRoomEquipmentLogs : LogRecordManagerSimpleStdRoomLogs
    {
        public LogRecordManagerSimpleStdRoomEquipmentLogs(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType, Domain.EquipmentListType oListType)
            : base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType)
        {
            this.oListType = oListType;
        }


        /// <summary>
        /// Set only by the constructor; its Id is compared with log.equipment_list_type_id.
        /// </summary>
        protected Domain.EquipmentListType oListType;
        public override GetLogQueryInfo[] GetLogQuery(
            SearchViewWindowResult oRestriction)
        {
            // The condition goes onto a new result built from oRestriction, not onto oRestriction
            // itself, and that object is what the base query receives.
            SearchViewWindowResult oTMPRes = new SearchViewWindowResult(oRestriction);
            /* Add additional check for list */
            oTMPRes.AddWhereCondition("AND", "log.equipment_list_type_id = ?", new __Array(new __Usual[] { oListType.Id }), "", "", "");
            return base.GetLogQuery(oTMPRes);
        }
        public override string ToString()
        {
            return cLogViewSubType;
        }
    }
}
