/*
 * Base for managers whose queries alias the room table as r. LimitToObject accepts a Room and
 * restricts the log to that room's id.
 */
using XSharp;
using XSharp.Core;
using Library_XSharp;

namespace Torvoza.Galtenix.Classes
{
	public abstract class LogRecordManagerRoomLogs : LogRecordManager
	{
		protected LogRecordManagerRoomLogs(params __Usual[] args)
			: base(args)
		{
		}

		public override bool LimitToObject(object oLimitToObject, SearchViewWindowResult oRestriction, bool lRestrictionAdded)
		{
			// For a room it returns true even when the restriction was already added, and then it
			// skips adding a second copy.
			if (XSharp.RT.Functions.IsInstanceOfUsual(oLimitToObject, (string)h._room))
			{
				if (!lRestrictionAdded)
				{
					var oRoom = (Room)oLimitToObject;
					oRestriction.AddWhereCondition("AND", "r.id=?", new __Array(new __Usual[] { oRoom.ID }),
						Languages.Language.GetLang("LANG_ROOM_FUNC_NO"),
						Languages.Language.GetLang("LANG_SEARCH_EQUALS"),
						oRoom.RoomFunctionNumber);
				}
				return true;
			}
			return false;
		}
	}
}
