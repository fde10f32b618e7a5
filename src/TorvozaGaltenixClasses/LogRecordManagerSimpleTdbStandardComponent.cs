using System;
using XSharp;
using Domain.DynGui;
using static XSharp.RT.Functions;
namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerSimpleTdbStandardComponent:LogRecordManagerSimpleLogs
	{
		public LogRecordManagerSimpleTdbStandardComponent(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType)
			: base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType)
		{
		}


		/// <summary>
		/// Flags shown in the standard component log: spec, component and comp_and_sys placements.
		/// Returns null when there is no window cache.
		/// </summary>
		public override __Array DynFlagsForLog
		{
			get
			{
				Domain.DynGui.WindowCache oCache;
				__Array aRes;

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

		/// <summary>
		/// Limits the log to one standard component through the alias c and shows its name in the
		/// search description.
		/// </summary>
		public override bool LimitToObject(Object oLimitToObject, SearchViewWindowResult oRestriction, bool lRestrictionAdded)
		{
			if (IsInstanceOfUsual(oLimitToObject, (string)h._tdbstandardcomponent))
			{

				TdbStandardComponent oComp;
				oComp = (TdbStandardComponent)oLimitToObject;


				oRestriction.AddWhereCondition("AND","c.id=?",new __Array(new __Usual[]{oComp.ID}), Languages.Language.GetLang("LANG_NAME"), Languages.Language.GetLang("LANG_SEARCH_EQUALS"),oComp.Name);
				return true;
			}
			return false;
		}
	}


}
