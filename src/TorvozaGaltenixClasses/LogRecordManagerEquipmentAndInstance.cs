/*
 * Groups child log managers, passing their handling through the multiple-log base. It adds the
 * equipment-quantity actions source and the article-instance window cache, and returns the view
 * sub type as its text.
 */
using XSharp.Core;
using Library_XSharp;
using Domain.DynGui;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerEquipmentAndInstance : LogRecordManagerMultipleLogs
	{
		public LogRecordManagerEquipmentAndInstance(Project oProject, string cLogName, string cLogViewSubType, LogRecordManager[] aLogs, bool lExcludeLogWhenNotSelected)
			: base(oProject, cLogName, cLogViewSubType, aLogs, lExcludeLogWhenNotSelected)
		{
		}


		public override string LogTableToGetActionsFrom
		{
			get
			{
				return "log_article_room_quantity_actions";
			}
		}

		public override WindowCache WindowCache
		{
			get
			{
				return oProject.ArticleInstanceWindowCache;
			}
		}

		/// <summary>
		/// Returns cLogViewSubType, which can be null if no sub type was set.
		/// </summary>
		public override string ToString()
		{
			return cLogViewSubType;
		}

	}
}
