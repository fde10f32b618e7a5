namespace Galtenix.Client
{
    /// <summary>
    /// Published by whoever shows the update status; the updater fills it in place.
    /// </summary>
    internal sealed class AppUpdateQueryUpdateStatusEvent
    {
        public AppUpdaterProgress Status { get; set; }
        public string StatusName { get; set; }
        public bool UpdateInProgress { get; set; }
        public int ProgressPercent { get; set; }
        public string UpdateResult { get; set; }
    }
}
