/*
 * Builds the log view of room history for rooms that still exist in the current project.
 * GetLogQuery joins log_room to room, room level and change list, and tags each row with the
 * literal 'log_room'. The deleted-room manager uses the same tag, so BuildLogRecord keeps only
 * rows whose id is not NIL.
 */
using XSharp;
using XSharp.Core;
using Library_XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerRoomHistory : LogRecordManagerRoomLogs
	{
		public LogRecordManagerRoomHistory(Project oProject, string cLogName)
			: base(new __Usual(oProject))
		{
			this.cLogName = cLogName;
			this.cLogTable = "log_room";
		}


		public override string LogTableToGetActionsFrom
		{
			get
			{
				// Joining to room limits the actions source to log rows whose room still exists.
				return "log_room log JOIN room r ON r.id=log.room";
			}
		}

		public override void BuildLogRecord(SQLQuery oQuery, string cLogTable, __Array aRes)
		{
			// Returns unless the row is tagged 'log_room' and carries a non-NIL id. Rows from the
			// deleted-room query have a null id and are left to that manager.
			if (cLogTable != "log_room" || !__Usual.__InexactNotEquals(oQuery.FieldGetByName("id"), XSharp.__Usual._NIL)) return;
			var oLogRecord = new LogRecordRoom((int)oQuery.FieldGetByName("log_id"), oProject, "log_room", cLogName);
			if (oLogRecord.Load(oQuery))
			{
				oLogRecord.Editable = oProject.User.HasPermission(2, 1);
				XSharp.RT.Functions.AAdd(aRes, oLogRecord);
			}
		}

		public override GetLogQueryInfo[] GetLogQuery(SearchViewWindowResult oRestriction)
		{
			string cQuery = "";
			string cFromPart = "";
			string cWherePart = "";
			__Array aAllParams;

			string cFieldName = "";

			// Example: action 'update' with field 'name' gives 'update - name', and an empty field
			// gives just 'update'.
			cFieldName = "log.action || CASE WHEN length(field) > 0 THEN ' - ' || field ELSE '' END";

			// The tablename is a literal rather than a placeholder, so the SelectParams below stay
			// empty.
			cQuery = "SELECT r.id, r.name, r.created, r.created_by, r.rfp_created, r.rfp_created_by, r.equipment_created, r.equipment_created_by, r.room_func_no, r.level, r.no, r.rfp_type, r.rfp_standard_room, r.drawing_no, r.drawing_name, r.arcitect_no, r.user_room_no, r.programmed_sqm, r.actual_sqm, r.deleted, r.description, r.room_note,  r.treatment_circumference, r.treatment_height, r.room_surface_treatment_type, r.room_surface_treatment_created, r.room_surface_treatment_created_by, r.room_surface_treatment_standard_room, r.wall_area_deduction, room_rfp_type(r.id), room_surface_treatment_type(r.id) as room_surface_treatment_type_text, (SELECT room_function_structure.gross_net_factor FROM room_function_structure WHERE room_function_structure.id = r.level) as gross_net_factor, (SELECT count(*)>0 FROM room_equipment_type WHERE room_id=r.id) as hasanyequipmentlists" +
				", 'log_room' as tablename " +
				", log.id as log_id, log.time, log.username, log.old_value, log.new_value, log.note ";
			cQuery += ", log.change_list, cl.name as cl_name ";
			cQuery = cQuery + ", log.room" +
				", '' as flag_no" +
				", '' as group_no" +
				", '' as group_element_no" +
				", '' as field_no" +
				", " + cFieldName + " as field" +
				", log.action as action ";



			// Inner joins drop logs of deleted rooms, which the deleted-room manager covers.
			cFromPart = "FROM log_room log JOIN room r ON r.id=log.room JOIN room_function_structure f ON r.level=f.id ";
			cFromPart += "LEFT JOIN change_list cl ON cl.id = log.change_list ";
			aAllParams = new __Array();
			cFromPart += oRestriction.FromPart;
			Library_XSharp.Functions.AAppend(aAllParams, oRestriction.FromParams);
			cFromPart += oRestriction.LeftFromPart;
			Library_XSharp.Functions.AAppend(aAllParams, oRestriction.LeftFromParams);

			// The project number follows the FROM parameters, as its placeholder follows them in
			// the SQL.
			cWherePart += " WHERE f.project_id = ? ";
			XSharp.RT.Functions.AAdd(aAllParams, oProject.Number);


			if (!XSharp.RT.Functions.Empty(oRestriction.WherePart))
			{
				cWherePart += " AND " + oRestriction.WherePart;
				Library_XSharp.Functions.AAppend(aAllParams, oRestriction.WhereParams);
			}



			var oRes = new GetLogQueryInfo()
			{
				SelectPart = cQuery,
				FromPart = cFromPart,
				WherePart = cWherePart,
				FromWhereParams = aAllParams,
				SelectParams = new __Array()
			};


			return new GetLogQueryInfo[] { oRes };
		}


	}
}
