/*
 * Exposes room selection changes, selection clears and logout as weak events, and lets callers
 * read the current selection on demand.
 */
using Frontend.Infrastructure.Login;
using Frontend.Infrastructure.Notification;

namespace AddIns.UI.SyncBy.Rooms
{
	public interface ISyncByRoomDialogSelectionHandler
	{
		AsyncWeakEvent<ExternalSelection> OnRoomSelectionChangedAsync { get; }
		AsyncWeakEvent OnRoomSelectionClearedAsync { get; }
		WeakEvent<LoggedOutEventArgs> OnLoggedOut { get; }
		ExternalSelection GetCurrentSelection();
	}
}
