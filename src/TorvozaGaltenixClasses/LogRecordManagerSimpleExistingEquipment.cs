/*
 * Log manager for existing equipment that uses the article-type window cache and can be limited to
 * one existing article by its id.
 */
using XSharp;
using XSharp.Core;
using Library_XSharp;
using System.Windows;
using Domain.DynGui;
using Languages;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerSimpleExistingEquipment : LogRecordManagerSimpleLogs
	{
		public LogRecordManagerSimpleExistingEquipment(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType)
			: base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType)
		{
		}


		public override WindowCache WindowCache
		{
			get
			{
				return oProject.ArticleTypeWindowCache;
			}
		}

		public override bool LimitToObject(object oLimitToObject, SearchViewWindowResult oRestriction, bool lRestrictionAdded)
		{
			if (XSharp.RT.Functions.IsInstanceOfUsual(oLimitToObject, (string)h._existingarticle))
			{
				var oLimit = (ExistingArticle)oLimitToObject;
				// Label example: registration 'R12' and name 'Chair' give 'R12-Chair', while an
				// empty registration gives 'Chair'.
				oRestriction.AddWhereCondition("AND", "a.id=?", new __Array(new __Usual[] { oLimit.ID }),
					Language.GetLang("LANG_EXISTING_EQUIPMENT"), Language.GetLang("LANG_SEARCH_EQUALS"), XSharp.RT.Functions.Empty(oLimit.RegistrationNo) ? oLimit.Name : oLimit.RegistrationNo + "-" + oLimit.Name);
				return true;
			}
			return false;
		}

	}
}
