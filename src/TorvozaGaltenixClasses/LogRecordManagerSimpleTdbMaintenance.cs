/*
 * Restricts the maintenance log to one item. For an object that passes the class check, it adds
 * m.id equal to the object's ID, labelled with its Name, and returns true. For any other object it
 * adds nothing and returns false.
 */
using System;
using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerSimpleTdbMaintenance:LogRecordManagerSimpleLogs
	{
		public LogRecordManagerSimpleTdbMaintenance(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType)
			: base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType)
		{
		}


		public override bool LimitToObject(Object oLimitToObject, SearchViewWindowResult oRestriction, bool lRestrictionAdded)
		{
			if (IsInstanceOfUsual(oLimitToObject, (string)h._tdbmaintenance))
			{

				DBItem oComp;
				oComp = (DBItem)oLimitToObject;


				oRestriction.AddWhereCondition("AND","m.id=?",new __Array(new __Usual[]{oComp.ID}), Languages.Language.GetLang("LANG_NAME"), Languages.Language.GetLang("LANG_SEARCH_EQUALS"),oComp.Name);
				return true;
			}
			return false;
		}
	}
}
