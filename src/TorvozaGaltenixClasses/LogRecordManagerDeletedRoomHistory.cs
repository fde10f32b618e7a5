/*
 * Lists room-history log entries whose room row has been deleted, as one query piece plus a record
 * builder. GetLogQuery reads log_room, left-joins room and change_list, and selects null for every
 * room column except the room number, which it takes from the log itself. BuildLogRecord turns the
 * fetched rows into editable-checked LogRecordRoom objects. It shares the 'log_room' tablename
 * with the room-history manager and tells the two apart by the id column: it keeps only rows whose
 * id equals NIL, while the other manager drops them.
 */
using XSharp;
using XSharp.Core;
using Languages;
using Library_XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerDeletedRoomHistory : LogRecordManagerRoomLogs
	{
		public override string LogTableToGetActionsFrom
		{
			get
			{
				// The returned text is a table with its alias plus a WHERE filter, so anything
				// that reads actions from it sees only log rows for rooms that no longer exist.
				return "log_room log WHERE room NOT IN (SELECT id FROM room)";
			}
		}

		public override void BuildLogRecord(SQLQuery oQuery, string cLogTable, __Array aRes)
		{
			// Returns unless the row is tagged 'log_room' and its id equals NIL; this query
			// selects null as id, while rows for rooms that still exist carry r.id.
			if (cLogTable != "log_room" || __Usual.__InexactNotEquals(oQuery.FieldGetByName("id"), XSharp.__Usual._NIL)) return;
			var oLogRecord = new LogRecordRoom((int)oQuery.FieldGetByName("log_id"), oProject, "log_room", cLogName);
			if (oLogRecord.Load(oQuery))
			{
				// Whether the record can be edited depends on the current user's permission check.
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

			cFieldName = "log.action || CASE WHEN length(field) > 0 THEN ' - ' || field ELSE '' END";

			// The only placeholder here is the room_surface_treatment_type_text column, bound by
			// SelectParams to the translated LANG_DELETED text, so every row shows that text in
			// place of a treatment type.
			cQuery = "SELECT null as id, null as name, null as created, null as created_by, null as rfp_created, null as rfp_created_by, null as equipment_created, null as equipment_created_by, text(log.room) as room_func_no, null as level, null as no, null as rfp_type, null as rfp_standard_room, null as drawing_no, null as drawing_name, null as arcitect_no, null as user_room_no, null as programmed_sqm, null as actual_sqm, null as deleted, null as description, null as room_note, null as treatment_circumference, null as treatment_height, null as room_surface_treatment_type, null as room_surface_treatment_created, null as room_surface_treatment_created_by, null as room_surface_treatment_standard_room, null as wall_area_deduction, null as room_rfp_type, " +
				"? as room_surface_treatment_type_text, null as gross_net_factor, 'f' as hasanyequipmentlists" +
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



			// A LEFT JOIN on room, because the room row is gone and an inner join would drop every
			// row; the r columns come back null.
			cFromPart = "FROM log_room log LEFT JOIN room r ON r.id=log.room ";
			cFromPart += "LEFT JOIN change_list cl ON cl.id = log.change_list ";
			// Parameters are appended in the same order as their placeholders appear: FROM, then
			// LEFT FROM, then WHERE.
			aAllParams = new __Array();
			cFromPart += oRestriction.FromPart;
			Library_XSharp.Functions.AAppend(aAllParams, oRestriction.FromParams);
			cFromPart += oRestriction.LeftFromPart;
			Library_XSharp.Functions.AAppend(aAllParams, oRestriction.LeftFromParams);

			// No project condition is added here, because the room row that the other room logs
			// use to reach f.project_id is missing.
			cWherePart += " WHERE log.room NOT IN (SELECT id FROM room)";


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
				SelectParams = new __Array(new __Usual[] { Language.GetLang("LANG_DELETED") })
			};


			return new GetLogQueryInfo[] { oRes };
		}


	}
}
