using System.Linq;
using XSharp;
using XSharp.Core;
using Library_XSharp;
using System.Windows;
using Domain.DynGui;
using Domain;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Generic log manager; subclasses supply the fields, FROM clause and permissions.
	/// </summary>
	public class LogRecordManagerSimpleLogs : LogRecordManager
	{
		/// <summary>Only for the managers that nothing creates with their settings.</summary>
		public LogRecordManagerSimpleLogs()
		{
		}

		/// <summary>
		/// cFields must also select the "tablename" column (the log table), which the log windows
		/// hand back to BuildLogRecord.
		/// </summary>
		public LogRecordManagerSimpleLogs(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType)
			: base(new __Usual(oProject))
		{
			this.cLogName = cLogName;
			this.cLogTable = cLogTable;
			this.cFields = cFields;
			this.cFromClause = cFromClause;
			this.cItemNoAttr = cItemNoAttr;
			this.nEditLogRecordPermissionGroup = nEditLogRecordPermissionGroup;
			this.lUseChangeList = lUseChangeList;
			this.cLimitLogToProjectAttrib = cLimitLogToProjectAttrib;
			this.cLogViewSubType = cLogViewSubType;
		}


		protected string cFields; // The fields to select, i.e. "log.id AS log_id, account_no, account_name, account_type, log.revenue_calculated, log.residential_calculated, log.office_calculated" (important for some subclasses with classes dependent on the last fields). Omit log_name as the log name field will be appended after these fields
		protected string cFromClause; // The full from-clause, e.g. "account_log log JOIN account"
		protected string cItemNoAttr; // Used for search
		protected int nEditLogRecordPermissionGroup;
		protected bool lUseChangeList;
		protected string cLimitLogToProjectAttrib; // Skip logs related to other than current project (e.g. project_id)

		public override void BuildLogRecord(SQLQuery oQuery, string cLogTable, __Array aRes)
		{
			if (cLogTable != LogTableUnique) return;
			var oLogRecord = new LogRecordSimple((int)oQuery.FieldGetByName("log_id"), oProject, this.cLogTable, cLogName, lUseChangeList);
			if (oLogRecord.Load(oQuery))
			{
				oLogRecord.Editable = oProject.User.HasPermission(nEditLogRecordPermissionGroup, 2);
				XSharp.RT.Functions.AAdd(aRes, oLogRecord);
			}

		}

		public override GetLogQueryInfo[] GetLogQuery(SearchViewWindowResult oRestriction)
		{
			string cQuery = "";
			string cFromPart = "";
			string cWherePart = "";

			// The log name, log id and time are added after cFields, so records that read the last
			// fields depend on this order.
			cQuery = "SELECT " + cFields +
				", ? as log_name " +
				", log.id as log_id, log.time ";

			__Array aSelectParams;
			__Array aAllParams;
			aSelectParams = new __Array(new __Usual[] { cLogName });

			cFromPart = cFromClause;
			aAllParams = new __Array();
   			cFromPart += oRestriction.FromPart;
			Library_XSharp.Functions.AAppend(aAllParams, oRestriction.FromParams);
			cFromPart += oRestriction.LeftFromPart;
			Library_XSharp.Functions.AAppend(aAllParams, oRestriction.LeftFromParams);

			cWherePart = "";

			if (!XSharp.RT.Functions.Empty(cLimitLogToProjectAttrib))
			{
				// Rows with a null project are kept too, so logs not tied to any project stay
				// visible.
				cWherePart = "WHERE (" + cLimitLogToProjectAttrib + "=? OR " + cLimitLogToProjectAttrib + " IS NULL)";
				XSharp.RT.Functions.AAdd(aAllParams, oProject.Number);
			}

			if (!XSharp.RT.Functions.Empty(oRestriction.WherePart))
			{
				// Adds "WHERE" only when the project filter did not already start the clause.
				cWherePart += (XSharp.RT.Functions.Empty(cWherePart) ? "WHERE " : " AND ") + oRestriction.WherePart;
				// Search conditions may carry this marker, which stands for the item number column
				// in cItemNoAttr.
				if (XSharp.Core.Functions.Instr("REPLACE_WITH_OLD_FIELD_ID", cWherePart))
					cWherePart = XSharp.RT.Functions.StrTran(cWherePart, "REPLACE_WITH_OLD_FIELD_ID", cItemNoAttr);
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
