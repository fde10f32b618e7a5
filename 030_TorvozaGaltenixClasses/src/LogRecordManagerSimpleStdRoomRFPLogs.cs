namespace Torvoza.Galtenix.Classes
{
    public class LogRecordManagerSimpleStdRoomRFPLogs : LogRecordManagerSimpleStdRoomLogs
    {
        /// <summary>
        /// Uses the project's RFP window cache in place of the base one.
        /// </summary>
        public override Domain.DynGui.WindowCache WindowCache
        {
            get
            {
                return oProject.RFPWindowCache;
            }
        }
    }
}
