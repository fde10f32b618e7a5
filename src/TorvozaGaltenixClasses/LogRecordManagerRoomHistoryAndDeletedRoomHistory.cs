/*
 * Groups the room-history and deleted-room-history managers under one entry, whose actions are
 * read from log_room.
 */
using XSharp.Core;
using Library_XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerRoomHistoryAndDeletedRoomHistory : LogRecordManagerMultipleLogs
	{
		public override string LogTableToGetActionsFrom
		{
			get
			{
				return "log_room";
			}
		}

	}
}
