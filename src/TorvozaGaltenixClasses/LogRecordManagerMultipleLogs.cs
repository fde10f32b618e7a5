/*
 * Composite log manager that stands for a group of child managers. AppendLog and LimitToObject are
 * forwarded to each child in array order, and GetLogQuery refuses to run, so the query pieces
 * always come from the children.
 */
using System;
using System.Linq;
using XSharp;
using XSharp.Core;
using Library_XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerMultipleLogs : LogRecordManager
	{
		/// <summary>Only for the groups that nothing creates with their logs.</summary>
		public LogRecordManagerMultipleLogs()
		{
			// An empty array makes the forwarding loops run zero times.
			Logs = new LogRecordManager[0];
		}

		public LogRecordManagerMultipleLogs(Project oProject, string cLogName, string cLogViewSubType, LogRecordManager[] aLogs, bool lExcludeLogWhenNotSelected)
			: base(new __Usual(oProject))
		{
			this.cLogName = cLogName;
			this.cLogViewSubType = cLogViewSubType;
			Logs = aLogs;
			ExcludeLogWhenNotSelected = lExcludeLogWhenNotSelected;
		}



		protected virtual LogRecordManager[] Logs { get; set; }

		protected virtual bool ExcludeLogWhenNotSelected { get; set; }

		public override void AppendLog(bool lCurrentSelected, bool lLogFilterOnActionSet, bool lLogFilterOnFieldSet, bool lLogFilterOnDynamicFlagSet, __Array aLogsToAppendTo)
		{
			// When ExcludeLogWhenNotSelected is set and this group is not the current selection,
			// none of its children are appended.
			if (!lCurrentSelected && ExcludeLogWhenNotSelected)
				return;
			// Children always receive false for lCurrentSelected, so a child that excludes itself
			// when not selected adds nothing through this path.
			foreach (var oLogManager in Logs)
                oLogManager.AppendLog(false, lLogFilterOnActionSet, lLogFilterOnFieldSet, lLogFilterOnDynamicFlagSet, aLogsToAppendTo);
		}

		public override bool LimitToObject(object oLimitToObject, SearchViewWindowResult oRestriction, bool lRestrictionAdded)
		{
			// The result starts false for an empty group and is an AND over the children. Because
			// && short-circuits, children after the first that returns false are not asked, so
			// they add no restriction.
			bool lResult = Logs.Length>0;

			foreach (var oLogManager in Logs)
                lResult = lResult && oLogManager.LimitToObject(oLimitToObject, oRestriction, lRestrictionAdded);
			return lResult;
		}


		public override GetLogQueryInfo[] GetLogQuery(SearchViewWindowResult oRestriction)
		{
			throw new System.ApplicationException("Should not get log query from a multiple log");
		}



	}
}
