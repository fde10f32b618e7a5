/*
 * Simple log manager for purchase data that also offers dynamic flags for the log, taken from the
 * tender window cache at one placement.
 */
using System.Collections.Generic;
using XSharp;
using XSharp.Core;
using Library_XSharp;
using System.Windows;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerSimplePurchase : LogRecordManagerSimpleLogs
	{
		public LogRecordManagerSimplePurchase(Project oProject, string cLogName, string cLogTable, string cFields, string cFromClause, string cItemNoAttr, int nEditLogRecordPermissionGroup, bool lUseChangeList, string cLimitLogToProjectAttrib, string cLogViewSubType, string cFlagPlacement)
			: base(oProject, cLogName, cLogTable, cFields, cFromClause, cItemNoAttr, nEditLogRecordPermissionGroup, lUseChangeList, cLimitLogToProjectAttrib, cLogViewSubType)
		{
			this.cFlagPlacement = cFlagPlacement;
		}


		/// <summary>
		/// The placement key passed to GetFlagsWithPlacement; when it is empty, no flags are
		/// offered.
		/// </summary>
		protected string cFlagPlacement;

		public override __Array DynFlagsForLog
		{
			get
			{
				// An empty placement returns null rather than an empty array.
				if (XSharp.RT.Functions.Empty(cFlagPlacement))
					return null;
				return Library_XSharp.Functions.ToVoArray(oProject.TenderWindowCache.GetFlagsWithPlacement(cFlagPlacement));
			}
		}

	}
}
