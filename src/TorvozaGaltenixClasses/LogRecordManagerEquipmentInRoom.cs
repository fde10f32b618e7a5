/*
 * Builds the log view of equipment quantities in rooms for one equipment list type. Its query
 * joins log_article_room_quantity to the current room data, the room level and the change list. It
 * keeps only rows for the current project and this list type, then adds the caller's restriction.
 * The select tags each row with LogTableUnique, and BuildLogRecord accepts only rows carrying that
 * tag, so managers that read the same table do not pick up each other's rows.
 */
using XSharp;
using XSharp.Core;
using Library_XSharp;
using System.Windows;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerEquipmentInRoom : LogRecordManagerRoomLogs
	{
		public LogRecordManagerEquipmentInRoom(Project oProject, string cLogName, Domain.EquipmentListType oListType)
			: base(new __Usual(oProject))
		{
			this.cLogName = cLogName;
			this.cLogTable = "log_article_room_quantity";
			this.oListType = oListType;
			// The list type id goes into cLogUniqueId so that managers for different list types on
			// this one log table keep apart.
			cLogUniqueId = oListType.Id.ToString();
		}


		protected Domain.EquipmentListType oListType;

		public override string LogTableToGetActionsFrom
		{
			get
			{
				return "log_article_room_quantity_actions";
			}
		}

		public override void BuildLogRecord(SQLQuery oQuery, string cLogTable, __Array aRes)
		{
			// Rows from other managers' query pieces carry a different tablename; this one's is
			// bound to LogTableUnique further down.
			if (cLogTable != LogTableUnique) return;
			var oLogRecord = new LogRecordRoom((int)oQuery.FieldGetByName("log_id"), oProject, this.cLogTable, cLogName);
			if (oLogRecord.Load(oQuery))
			{
				oLogRecord.Editable = oProject.User.HasPermission(3, 2);
				XSharp.RT.Functions.AAdd(aRes, oLogRecord);
			}

		}

		public override GetLogQueryInfo[] GetLogQuery(SearchViewWindowResult oRestriction)
		{
			string cQuery = "";
			string cFromPart = "";
			string cWherePart = "";
			__Array aAllParams, aSelectParams;

			string cFieldName = "";

			// Example: field 'qty' with action 'update' gives 'qty - update', and a null field
			// gives 'update'. A null action with field 'qty' gives 'qty - '.
			cFieldName = "coalesce(log.field || ' - ', '') || coalesce(log.action, '')";

			// The room columns come from the room as it is now, not as it was when the log row was
			// written.
			cQuery = "SELECT r.id, r.name, r.created, r.created_by, r.rfp_created, r.rfp_created_by, r.equipment_created, r.equipment_created_by, r.room_func_no, r.level, r.no, r.rfp_type, r.rfp_standard_room, r.drawing_no, r.drawing_name, r.arcitect_no, r.user_room_no, r.programmed_sqm, r.actual_sqm, r.deleted, r.description, r.room_note,  r.treatment_circumference, r.treatment_height, r.room_surface_treatment_type, r.room_surface_treatment_created, r.room_surface_treatment_created_by, r.room_surface_treatment_standard_room, r.wall_area_deduction, room_rfp_type(r.id), room_surface_treatment_type(r.id) as room_surface_treatment_type_text, (SELECT room_function_structure.gross_net_factor FROM room_function_structure WHERE room_function_structure.id = r.level) as gross_net_factor, (SELECT count(*)>0 FROM room_equipment_type WHERE room_id=r.id) as hasanyequipmentlists" +
				", ? as tablename " +
				", log.id as log_id, log.time, log.username, log.old_value, log.new_value, log.note " +
				", log.change_list, cl.name as cl_name " +
				", log.room_id as room" +
				", '' as flag_no" +
				", '' as group_no" +
				", '' as group_element_no" +
				", '' as field_no" +
				", " + cFieldName + " as field" +
				", log.action as action ";

			aSelectParams = new __Array(new __Usual[] { LogTableUnique });

			// Inner joins drop log rows whose room or room level no longer exists.
			cFromPart = "FROM log_article_room_quantity log " +
				"JOIN room r ON r.id=log.room_id " +
				"JOIN room_function_structure f ON r.level=f.id " +
				"LEFT JOIN change_list cl ON cl.id = log.change_list ";
			aAllParams = new __Array();
			cFromPart += oRestriction.FromPart;
			Library_XSharp.Functions.AAppend(aAllParams, oRestriction.FromParams);
			cFromPart += oRestriction.LeftFromPart;
			Library_XSharp.Functions.AAppend(aAllParams, oRestriction.LeftFromParams);


			// Placeholders: project number, then list type id. Both are added after the FROM
			// parameters and before the restriction's WHERE parameters, which matches their order
			// in the SQL text.
			cWherePart = " WHERE f.project_id = ? AND log.equipment_list_type_id = ? ";
			XSharp.RT.Functions.AAdd(aAllParams, oProject.Number);
			XSharp.RT.Functions.AAdd(aAllParams, oListType.Id);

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
				SelectParams = aSelectParams
			};


			return new GetLogQueryInfo[] { oRes };
		}


	}
}
