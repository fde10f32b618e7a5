namespace AddIns.UI.Logging
{
	using AddIns.UI.Logging.FrameWork;

	using Frontend.Infrastructure.Notification;

	/// <summary>
	/// Shared selection contract: SetSelection fires CurrentSelectionChanged, passing the chosen
	/// entry to every current listener.
	/// </summary>
	public interface ICurrentSyncLogSelectionService
	{
		/// <summary>
		/// Gets or sets the current selection changed.
		/// </summary>
		/// <value> The current selection changed. </value>
		WeakEvent<ISyncLogEntry> CurrentSelectionChanged { get; set; }

		/// <summary>
		/// Sets the selection.
		/// </summary>
		/// <param name="syncLogEntry"> The sync log entry. </param>
		void SetSelection(ISyncLogEntry syncLogEntry);
	}
}
