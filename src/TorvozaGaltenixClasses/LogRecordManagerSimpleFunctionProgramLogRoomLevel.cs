/*
 * Function-program log manager that limits the log to one room level by its id.
 */
using XSharp;
using XSharp.Core;
using Library_XSharp;
using System.Windows;
using Domain.DynGui;
using Languages;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerSimpleFunctionProgramLogRoomLevel : LogRecordManagerSimpleLogs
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
			// Top items are excluded here; the project-level manager is the one that matches them.
			if (XSharp.RT.Functions.IsInstanceOfUsual(oLimitToObject, (string)h._roomlevel) && !XSharp.RT.Functions.IsInstanceOfUsual(oLimitToObject, (string)h._roomleveltopitem))
			{
				var oLevel = (RoomLevel)oLimitToObject;
				oRestriction.AddWhereCondition("AND", "log.level_id=?", new __Array(new __Usual[] { oLevel.ID }),
					Language.GetLang("LANG_FUNCTIONS"), Language.GetLang("LANG_SEARCH_EQUALS"), oLevel.FullNo);
				return true;
			}
			return false;
		}

	}
}
