namespace AddIns.UI.Logging
{
	using AddIns.UI.Logging.FrameWork;

	/// <summary>
	/// Message published when the sync-log entry selected in the log changes (null: none).
	/// </summary>
	public sealed class CurrentSyncLogSelection
	{
		public ISyncLogEntry? CurrentSelection { get; set; }
	}
}
