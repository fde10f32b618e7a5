namespace AddIns.UI.Logging
{
	using AddIns.UI.Logging.FrameWork;

	using Frontend.Infrastructure.Notification;

	internal sealed class CurrentSyncLogSelectionService : ICurrentSyncLogSelectionService
	{
		public CurrentSyncLogSelectionService()
		{
			// A WeakEvent is created up front so listeners can subscribe as soon as the service
			// exists.
			this.CurrentSelectionChanged = new WeakEvent<ISyncLogEntry>();
		}

		/// <summary>
		/// Gets or sets the current selection changed.
		/// </summary>
		/// <value> The current selection changed. </value>
		public WeakEvent<ISyncLogEntry> CurrentSelectionChanged { get; set; }

		/// <summary>
		/// Sets the selection.
		/// </summary>
		/// <param name="syncLogEntry"> The sync log entry. </param>
		public void SetSelection(ISyncLogEntry syncLogEntry)
		{
			// The null check is needed because the setter can replace the event with null; then
			// the selection is silently dropped.
			this.CurrentSelectionChanged?.Fire(syncLogEntry);
		}
	}
}
