/*
 * Logs changes to a room's dynamic data, which is keyed by flag, group, group element and field
 * numbers. GetLogQuery joins the four prefixed definition tables to the log table, the room and
 * the room level. It builds the field text from the non-empty labels and limits rows to the
 * current project. Subclasses can set cOldValueField or cNewValueField to show another expression
 * in place of the raw values, and the caller's WHERE text is rewritten to match. BuildLogRecord
 * keeps only rows tagged with LogTableUnique.
 */
using System;
using System.Linq;
using XSharp;
using XSharp.Core;
using Library_XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerRoomDynData : LogRecordManagerRoomLogs
	{
		/// <summary>
		/// cDynTablePrefix names the flag/group/group_element/field tables of the data (e.g. "rfp").
		/// </summary>
		public LogRecordManagerRoomDynData(Project oProject, string cLogName, string cLogTable, string cDynTablePrefix, string cLogViewSubType)
			: base(new __Usual(oProject))
		{
			this.cLogName = cLogName;
			this.cLogTable = cLogTable;
			this.cDynTablePrefix = cDynTablePrefix;
			this.cLogViewSubType = cLogViewSubType;
			cOldValueField = "";
			cNewValueField = "";
			cFieldPrefixClause = "";
		}


		protected string cDynTablePrefix;

		protected string cOldValueField; // Replace old_value with this expression. Useful when log the value is ident & text, and you want to log the text instead of ident
		protected string cNewValueField; // Replace new_value with this expression. Useful when log the value is ident & text, and you want to log the text instead of ident
		protected string cFieldPrefixClause; // Prefix final field text with this text colums. = column || ' - ' || ''


		string OldValueField
		{
			get
			{
				// Example: cOldValueField 'v.text' yields 'v.text AS old_value', while an empty
				// value keeps 'log.old_value'.
				return cOldValueField == "" ? "log.old_value" : cOldValueField + " AS old_value";
			}
		}

		string NewValueField
		{
			get
			{
				// Same rule as OldValueField, but for the new value.
				return cNewValueField == "" ? "log.new_value" : cNewValueField + " AS new_value";
			}
		}

		public virtual string FieldPrefixClause
		{
			// Example: 'r.no' yields "r.no || ' - ' || ", which is placed in front of the label
			// expression in GetLogQuery. An empty clause adds nothing.
			get { return cFieldPrefixClause == "" ? "" : cFieldPrefixClause + " || ' - ' || "; }
		}

		public override void BuildLogRecord(SQLQuery oQuery, string cLogTable, __Array aRes)
		{
			if (cLogTable != LogTableUnique) return;
			var oLogRecord = new LogRecordRoom((int)oQuery.FieldGetByName("log_id"), oProject, this.cLogTable, cLogName);
			if (oLogRecord.Load(oQuery))
			{
				// The RFP sub type and every other sub type use different permission checks to
				// decide whether the record can be edited.
				if (cLogViewSubType == "ENUM_LOG_VIEW_SUB_TYPE_RFP")
				{
					oLogRecord.Editable = oProject.User.HasPermission(2, 2);

				}
				else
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

			// Each non-empty label gets ' - ' after it, and the trailing separator is trimmed.
			// Example: flag 'A', empty group, element 'E' and field 'F' give 'A - E - F - ', which
			// becomes 'A - E - F'; all empty gives ''.
			cFieldName = FieldPrefixClause + " trim(trailing ' - ' from CASE WHEN length(flag.name) > 0 THEN flag.name || ' - ' ELSE '' END || CASE WHEN length(group_rel.group_label) > 0 THEN group_rel.group_label || ' - ' ELSE '' END || CASE WHEN length(element.group_element_label) > 0 THEN element.group_element_label || ' - ' ELSE '' END || CASE WHEN length(FIELD.field_label) > 0 THEN FIELD.field_label || ' - ' ELSE '' END)";


			cQuery = "SELECT r.id, r.name, r.created, r.created_by, r.rfp_created, r.rfp_created_by, r.equipment_created, r.equipment_created_by, r.room_func_no, r.level, r.no, r.rfp_type, r.rfp_standard_room, r.drawing_no, r.drawing_name, r.arcitect_no, r.user_room_no, r.programmed_sqm, r.actual_sqm, r.deleted, r.description, r.room_note,  r.treatment_circumference, r.treatment_height, r.room_surface_treatment_type, r.room_surface_treatment_created, r.room_surface_treatment_created_by, r.room_surface_treatment_standard_room, r.wall_area_deduction, room_rfp_type(r.id), room_surface_treatment_type(r.id) as room_surface_treatment_type_text, (SELECT room_function_structure.gross_net_factor FROM room_function_structure WHERE room_function_structure.id = r.level) as gross_net_factor, (SELECT count(*)>0 FROM room_equipment_type WHERE room_id=r.id) as hasanyequipmentlists" +
				", ? as tablename " +
				", log.id as log_id, log.time, log.username, " + OldValueField + ", " + NewValueField + ", log.note ";
			cQuery += ", log.change_list, cl.name as cl_name ";
			cQuery = cQuery + ", log.room" +
				", log.flag_no" +
				", log.group_no" +
				", log.group_element_no" +
				", log.field_no" +
				", " + cFieldName + " as field" +
				", '' as action ";

			// The sole select placeholder is tablename, bound to LogTableUnique.
			aSelectParams = new __Array(new __Usual[] { LogTableUnique });

			// USING joins need matching key columns at every level, so log rows whose flag, group,
			// element or field definition is missing drop out. With prefix 'rfp' the tables are
			// rfp_flag, rfp_group, rfp_group_element and rfp_field.
			cFromPart = " FROM " + cDynTablePrefix + "_flag flag JOIN " + cDynTablePrefix + "_group group_rel USING (flag_no) JOIN " + cDynTablePrefix + "_group_element element USING (flag_no, group_no) JOIN " + cDynTablePrefix + "_field field USING (flag_no, group_no, group_element_no) JOIN " + cLogTable + " log USING (flag_no, group_no, group_element_no, field_no) JOIN room r ON r.id=log.room JOIN room_function_structure f ON r.level=f.id ";
			cFromPart += "LEFT JOIN change_list cl ON cl.id = log.change_list ";
			aAllParams = new __Array();
			cFromPart += oRestriction.FromPart;
			Library_XSharp.Functions.AAppend(aAllParams, oRestriction.FromParams);
			cFromPart += oRestriction.LeftFromPart;
			Library_XSharp.Functions.AAppend(aAllParams, oRestriction.LeftFromParams);


			// The project number is appended after the FROM parameters, matching its place in the
			// SQL.
			cWherePart = " WHERE f.project_id = ? ";
			XSharp.RT.Functions.AAdd(aAllParams, oProject.Number);

			if (!XSharp.RT.Functions.Empty(oRestriction.WherePart))
			{
				var cRestrictionWherePart = oRestriction.WherePart;
				// The restriction filters on the same expression that is shown. Example: with
				// cOldValueField 'v.text', the text 'log.old_value = ?' becomes 'v.text = ?'; the
				// bare expression is used here, with no alias.
				if (cOldValueField != "" && cRestrictionWherePart.Contains("log.old_value"))
					cRestrictionWherePart = cRestrictionWherePart.Replace("log.old_value", cOldValueField);
				if (cNewValueField != "" && cRestrictionWherePart.Contains("log.new_value"))
					cRestrictionWherePart = cRestrictionWherePart.Replace("log.new_value", cNewValueField);
				cWherePart += " AND " + cRestrictionWherePart;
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
