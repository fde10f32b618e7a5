/*
 * Presents the log manager's entries through their default collection view, filtered so that only
 * mandatory entries show until ShowAll is set. Changing the current entry raises a property change
 * and publishes the selection through the messenger. TearDown detaches the filter and clears both
 * the view and the selection.
 */
using System.ComponentModel;
using AddIns.UI.Logging.FrameWork;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.PropertyChanged;
using Frontend.WPF.Utils;

namespace AddIns.UI.Logging
{
    public class SyncLogViewModel : PropertyChangedImpl
    {
        private readonly IMessenger? messenger;

        public SyncLogViewModel(IMessenger messenger, ISyncLogManager syncLogManager)
        {
            this.messenger = messenger;

            // GetDefaultView returns the shared view for this collection, so the filter applies
            // wherever that same default view is bound.
            LogEntries = System.Windows.Data.CollectionViewSource.GetDefaultView(syncLogManager.LogEntries);
            LogEntries.Filter += Filter;
        }

        public ICollectionView? LogEntries { get; private set; }

        private ISyncLogEntry? currentEntry;
        public ISyncLogEntry? CurrentEntry
        {
            get => currentEntry;
            set
            {
                currentEntry = value;
                Notify();

                // send selected values to viewer
                messenger!.Publish(new CurrentSyncLogSelection()
                {
                    CurrentSelection = value
                });
            }
        }

        private bool showAll;
        public bool ShowAll
        {
            get => showAll;
            set
            {
                showAll = value;
                Notify();
                // Refresh reruns Filter over every entry so the new setting takes effect.
                LogEntries!.Refresh();
            }
        }

        public void TearDown()
        {
            if (LogEntries != null) LogEntries.Filter -= Filter;
            LogEntries = null;
            // Goes through the setter, so the null selection is still published.
            CurrentEntry = null;
        }

        private bool Filter(object obj)
        {
            var entry = (ISyncLogEntry) obj;
            return entry.IsMandatory || ShowAll;
        }
    }
}
