/*
 * Dynamic-data room log that uses the project's RFP window cache.
 */
using XSharp.Core;
using Library_XSharp;
using Domain.DynGui;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerRoomRFP : LogRecordManagerRoomDynData
	{
		public LogRecordManagerRoomRFP(Project oProject, string cLogName, string cLogTable, string cDynTablePrefix, string cLogViewSubType)
			: base(oProject, cLogName, cLogTable, cDynTablePrefix, cLogViewSubType)
		{
		}


		public override WindowCache WindowCache
		{
			get
			{
				return oProject.RFPWindowCache;
			}
		}

	}
}
