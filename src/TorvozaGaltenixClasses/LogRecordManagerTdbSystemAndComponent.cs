/*
 * Combines several log managers under one log name. As its WindowCache it returns the project's
 * window cache, the same cache the simple TDB log managers read their flags from.
 */
using XSharp;
using Domain.DynGui;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerTdbSystemAndComponent:LogRecordManagerMultipleLogs
	{
		public LogRecordManagerTdbSystemAndComponent(Project oProject, string cLogName, string cLogViewSubType, LogRecordManager[] aLogs, bool lExcludeLogWhenNotSelected)
			: base(oProject, cLogName, cLogViewSubType, aLogs, lExcludeLogWhenNotSelected)
		{
		}


		public override WindowCache WindowCache
		{
			get
			{
				return this.oProject.MidafenWindowCache;
			}
		}
	}
}
