/*
 * Builds the search condition for one dynamic field against a joined report result. It adds no
 * join clauses. GetWhereCondition filters on the field's four numbers plus a comparison on the
 * value column, and appends one parameter to aParams for each ? placeholder, in the same order.
 */
using XSharp;
using XSharp.Internal;
using Domain.DynGui;

namespace Torvoza.Galtenix.Classes
{
	public class DynReportSearchAttribute : DynamicFieldSearchAttribute
	{
		public DynReportSearchAttribute(Project oProject, string cName) : base(oProject, cName)
		{
		}
		public override string GetFromJoinClause(XSharp.__Array aParams)
		{
			return "";
		}
		public override string GetFromLeftJoinClause(XSharp.__Array aParams)
		{
			return "";
		}

		public override string GetWhereCondition(XSharp.__Array aParams, string cOperator, XSharp.__Usual uValue)
		{
			string cWhere = "";
			string cTmp = "";
			// WHERE CLAUSE ON JOINED RESULT (AS OPPOSED TO THE PERMANENT DATASTORE IN THE case of ReportSearchAttribute)
			cWhere = "flag_no=? AND group_no=? AND group_element_no=? AND field_no=? AND " + cDataAttributeNoTable + " " + cOperator + " ?";
			// These four AAdd calls must stay in this order because they fill the first four ?
			// placeholders of cWhere from left to right.
			XSharp.RT.Functions.AAdd(aParams, oFieldCache.FlagNo);
			XSharp.RT.Functions.AAdd(aParams, oFieldCache.GroupNo);
			XSharp.RT.Functions.AAdd(aParams, oFieldCache.GroupElementNo);
			XSharp.RT.Functions.AAdd(aParams, oFieldCache.FieldNo);
			// ADD TO WHERE CONDTION TABLE used by counter queries
			if (XSharp.Core.Functions.Instr("ILIKE", cOperator))
			{
				// Any operator containing ILIKE, such as NOT ILIKE, gets a pattern: trim the
				// value, turn * into %, and then wrap it. For example, " ab*c " becomes "ab%c" and
				// then "%ab%c%". An empty value stays "" with no wrapping.
				cTmp = XSharp.RT.Functions.AsString(uValue);
				cTmp = XSharp.Core.Functions.AllTrim(cTmp);
				cTmp = XSharp.RT.Functions.StrTran(cTmp, "*", "%");
				if (XSharp.Core.Functions.SLen(cTmp) > 0)
				{
					cTmp = "%" + cTmp + "%";
				}
				XSharp.RT.Functions.AAdd(aParams, cTmp);
			}
			else
			{
				// Other operators bind the value unchanged as the last parameter.
				XSharp.RT.Functions.AAdd(aParams, uValue);
			}
			return cWhere;
		}
	}
}
