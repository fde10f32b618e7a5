/*
 * Supplies the component log of a project: its dynamic flags, how each log row becomes a record,
 * and the SQL used to fetch rows. GetLogQuery returns three query parts. The first covers own log
 * rows of components with no standard component, or whose component row no longer exists. The
 * second covers standard-component log rows that a project component inherits for fields it has no
 * own data for. The third covers own log rows of components that are linked to a standard
 * component. Each part binds the project number first and then the restriction's parameters.
 * LimitToObject narrows the results to one component.
 */
using System;
using XSharp;
using Domain.DynGui;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using Funcs = Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerSimpleTdbComponent:LogRecordManagerSimpleLogs
	{
		public LogRecordManagerSimpleTdbComponent(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType)
			: base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType)
		{
		}


		/// <summary>
		/// Flags are added in the order spec, component, comp_and_sys. The result is null, not an
		/// empty array, when the project has no window cache.
		/// </summary>
		public override __Array DynFlagsForLog
		{
			get
			{
				__Array aRes;

				Domain.DynGui.WindowCache oCache;

				aRes = new __Array();
				oCache = this.oProject.MidafenWindowCache;
				if (Empty(oCache))
				{
					return null;
				}

				//For the spec flags we need to include all, not just spec flags for nodes that actually exist in the system, since a spec flag might
				//be added on to a component independent on the nodes in the project, however, the flag still belongs to the spec.
				
				foreach (FlagCache oFlag in oCache.GetFlagsWithPlacement("spec"))
				{
					AAdd(aRes, oFlag);
				}

				foreach (FlagCache oFlag in oCache.GetFlagsWithPlacement("component")) 
				{
					AAdd(aRes, oFlag);
				}

				foreach (FlagCache oFlag in oCache.GetFlagsWithPlacement("comp_and_sys"))
				{
					AAdd(aRes, oFlag);
				}


				return aRes;
			}
		}

		public override void BuildLogRecord(SQLQuery oQuery, string cLogTable, __Array aRes)
		{

			// Rows from any other log table are not added to aRes.
			if (cLogTable != "tdb_standard_component_log" && cLogTable != "tdb_component_log" )
			{
				return;
			}

			LogRecordSimple oRec;

			// The log_id column becomes the record id, and the record is added only when Load
			// succeeds.
			oRec = new LogRecordSimple((int) oQuery.FieldGetByName("log_id"), this.oProject, cLogTable, this.cLogName, false);
			if (oRec.Load(oQuery))
			{
				// Whether the record is editable comes from the user's modify level on the Layout
				// permission.
				oRec.Editable = this.oProject.User.HasPermission(PermissionTriada.Layout, (int)Domain.PermissionLevel.PL_MODIFY);
				AAdd(aRes, oRec);
			}

		}

		public override GetLogQueryInfo[] GetLogQuery(SearchViewWindowResult oRestriction)
		{
			string cSelect;
			string cFrom;
			string cWhere;

			// Because of the LEFT JOIN, a log row whose component row is missing still appears.
			// For example, component_id 57 with no tdb_component row gives item_no "id:57".
			cSelect = "SELECT COALESCE(c.component_number, 'id:'||log.component_id) as item_no, "+this.cFields+", 'tdb_component_log' AS tablename , '"+this.cLogName+"' as log_name, log.id as log_id, log.time ";
			cFrom = "FROM tdb_component_log log LEFT JOIN tdb_component c ON (log.component_id = c.id) ";
			__Array aFromWhereParams;
			aFromWhereParams = new __Array();
			// The project number must come first because its placeholder in WHERE comes before the
			// restriction's placeholders.
			AAdd(aFromWhereParams, this.oProject.Number);

			// Keeps rows whose component is missing or belongs to this project, as long as that
			// component has no standard component.
			cWhere = " WHERE (c.id IS NULL OR c.project_id = ?) AND (c.standard_component_id IS NULL OR c.id IS NULL) ";
			if (!Empty(oRestriction.WherePart))
			{
				cWhere = cWhere + " AND " + oRestriction.WherePart;
				// The restriction can use REPLACE_WITH_OLD_FIELD_ID as a placeholder, which
				// becomes this part's item_no expression.
				if (Instr("REPLACE_WITH_OLD_FIELD_ID", cWhere))
				{
					cWhere = StrTran(cWhere, "REPLACE_WITH_OLD_FIELD_ID", "COALESCE(c.component_number, 'id:'||log.component_id)");
				}
				// Restriction parameters follow the project number, matching the order of the
				// placeholders in the SQL.
				Funcs.AAppend(aFromWhereParams, oRestriction.WhereParams);
			}
			var rec = new GetLogQueryInfo();
			rec.SelectPart = cSelect;
			rec.FromPart = cFrom;
			rec.WherePart = cWhere;
			rec.FromWhereParams = aFromWhereParams;
			rec.SelectParams = new __Array();
			
			cSelect = "SELECT COALESCE(c.component_number, 'id:'||log.standard_component_id) as item_no, "+this.cFields+", 'tdb_standard_component_log' AS tablename , '"+this.cLogName+"' as log_name, log.id as log_id, log.time ";
			// Here the project placeholder sits in the JOIN. FROM comes before WHERE, so the
			// project number is still the first parameter.
			cFrom = "FROM tdb_standard_component_log log JOIN tdb_component c ON (log.standard_component_id = c.standard_component_id AND c.project_id = ?) ";
			aFromWhereParams = new __Array();
			AAdd(aFromWhereParams, this.oProject.Number);
			// The NOT EXISTS hides a standard-component entry when the component has its own
			// tdb_data_component row with the same flag, group, group element and field numbers.
			cWhere = " WHERE c.standard_component_id IS NOT NULL AND NOT EXISTS (SELECT * FROM tdb_data_component rd WHERE flag_no=log.flag_no AND group_no=log.group_no AND group_element_no=log.group_element_no AND field_no=log.field_no AND rd.component_id=c.id) ";
			if (!Empty(oRestriction.WherePart))
			{
				cWhere = cWhere + " AND " + oRestriction.WherePart;
				if (Instr("REPLACE_WITH_OLD_FIELD_ID", cWhere))
				{
					cWhere = StrTran(cWhere, "REPLACE_WITH_OLD_FIELD_ID", "COALESCE(c.component_number, 'id:'||log.standard_component_id)");
				}
				Funcs.AAppend(aFromWhereParams, oRestriction.WhereParams);
			}
			var rec2 = new GetLogQueryInfo();
			rec2.SelectPart = cSelect;
			rec2.FromPart = cFrom;
			rec2.WherePart = cWhere;
			rec2.FromWhereParams = aFromWhereParams;
			rec2.SelectParams = new __Array();
			
			// get log entries for all existing components (with a STANDARD_COMPONENT)
			
			cSelect = "SELECT COALESCE(c.component_number, 'id:'||log.component_id) as item_no, "+this.cFields+", 'tdb_component_log' AS tablename , '"+this.cLogName+"' as log_name, log.id as log_id, log.time ";
			// The inner join keeps only components of this project. The WHERE clause then limits
			// them to components that have a standard component.
			cFrom = "FROM tdb_component_log log JOIN tdb_component c ON (log.component_id = c.id AND c.project_id = ?) ";
			aFromWhereParams = new __Array();
			AAdd(aFromWhereParams, this.oProject.Number);
			cWhere = " WHERE c.standard_component_id IS NOT NULL ";
			if (!Empty(oRestriction.WherePart))
			{
				cWhere = cWhere + " AND " + oRestriction.WherePart;
				if (Instr("REPLACE_WITH_OLD_FIELD_ID", cWhere))
				{
					cWhere = StrTran(cWhere, "REPLACE_WITH_OLD_FIELD_ID", "COALESCE(c.component_number, 'id:'||log.component_id)");
				}
				Funcs.AAppend(aFromWhereParams, oRestriction.WhereParams);
			}

			var rec3 = new GetLogQueryInfo();
			rec3.SelectPart = cSelect;
			rec3.FromPart = cFrom;
			rec3.WherePart = cWhere;
			rec3.FromWhereParams = aFromWhereParams;
			rec3.SelectParams = new __Array();
			
			// The parts are returned in the order component-only, inherited standard, and linked
			// component.
			return new GetLogQueryInfo[]{ rec, rec2, rec3 };
		}

		public override bool LimitToObject(Object oLimitToObject, SearchViewWindowResult oRestriction, bool lRestrictionAdded)
		{
			if (IsInstanceOfUsual(oLimitToObject, (string)h._tdbcomponent))
			{

				TdbComponent oComp;
				oComp = (TdbComponent)oLimitToObject;


				// Adds c.id equal to the component's ID and shows its Number as the value.
				// Returning true tells the caller a restriction was added.
				oRestriction.AddWhereCondition("AND","c.id=?",new __Array(new __Usual[]{oComp.ID}), Languages.Language.GetLang("LANG_COMPONENT"), Languages.Language.GetLang("LANG_SEARCH_EQUALS"),oComp.Number);
				return true;
			}
			return false;
		}
	}
}
