using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Desktop.Rooms.ImportRooms.Model;
using Integration.Concepts;

namespace Desktop.Rooms.ImportRooms.ViewModel
{
    /// <summary>
    /// Shows the spaces of an external model that have no database room, grouped by level, and
    /// imports the selected levels; the source (IFC, ...) reads and writes in the subclass.
    /// </summary>
    public abstract class ImportRoomsViewModel
    {
        protected ImportRoomsViewModel(IAttributeConfiguration attributeConfiguration)
        {
            AttributeConfiguration = attributeConfiguration;
        }

        public abstract string SpatialItemName { get; }

        public virtual bool IsShownFilterOptions => true;

        public IAttributeConfiguration AttributeConfiguration { get; private set; }

        public ObservableCollection<ImportedRoomLevelViewModel> Levels { get; } = new ObservableCollection<ImportedRoomLevelViewModel>();

        /// <summary>The message of the last failed import, null after a success.</summary>
        public string ImportFailedMessage { get; private set; }

        public int ImportedRoomsCount { get; private set; }

        public int ImportedLevelsCount { get; private set; }

        /// <summary>Reads the spaces missing in the database and groups them by their level.</summary>
        public void LoadRooms()
        {
            Levels.Clear();
            foreach (var level in GetMissingRooms().GroupBy(r => r.LevelName ?? string.Empty))
            {
                Levels.Add(new ImportedRoomLevelViewModel(level.Key, level));
            }
        }

        /// <summary>Imports the selected levels; false when the import failed.</summary>
        public bool Import(Action<int, int> onNextStep = null, Func<bool> onContinueCheck = null)
        {
            bool succeeded = false;
            ImportFailedMessage = null;
            ImportRooms(Levels.Where(l => l.IsSelected).ToList(),
                onNextStep ?? ((step, total) => { }),
                onContinueCheck ?? (() => true),
                message => ImportFailedMessage = message,
                (rooms, levels) =>
                {
                    ImportedRoomsCount = rooms;
                    ImportedLevelsCount = levels;
                    succeeded = true;
                });
            if (succeeded)
            {
                LoadRooms();
            }
            return succeeded;
        }

        /// <summary>Lets the user change the attribute configuration, then reads the spaces again.</summary>
        public void EditConfiguration()
        {
            AttributeConfiguration = ChangeConfiguration();
            LoadRooms();
        }

        protected abstract void ImportRooms(IEnumerable<ImportedRoomLevelViewModel> levelsToBeImported, Action<int, int> onNextStep, Func<bool> onContinueCheck, Action<string> onImportFailed, Action<int, int> onImportSucceeded);

        protected abstract IEnumerable<ISpatialExternalItem> GetMissingRooms();

        protected abstract IAttributeConfiguration ChangeConfiguration();
    }
}
