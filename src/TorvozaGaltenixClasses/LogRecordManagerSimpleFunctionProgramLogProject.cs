/*
 * Function-program log manager that, for a top item of the room levels, limits the log to the
 * current project.
 */
using XSharp;
using XSharp.Core;
using Library_XSharp;
using System.Windows;
using Domain.DynGui;
using Languages;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerSimpleFunctionProgramLogProject : LogRecordManagerSimpleLogs
	{
		public override WindowCache WindowCache
		{
			get
			{
				return oProject.FunctionProgramWindowCache;
			}
		}

		public override bool LimitToObject(object oLimitToObject, SearchViewWindowResult oRestriction, bool lRestrictionAdded)
		{
			// The condition binds the current project's number and name, not values taken from the
			// object passed in.
			if (XSharp.RT.Functions.IsInstanceOfUsual(oLimitToObject, (string)h._roomleveltopitem))
			{
				oRestriction.AddWhereCondition("AND", "log.project_id=?", new __Array(new __Usual[] { oProject.Number }),
					Language.GetLang("LANG_PROJECT"), Language.GetLang("LANG_SEARCH_EQUALS"), oProject.Name);
				return true;
			}
			return false;
		}

	}
}
