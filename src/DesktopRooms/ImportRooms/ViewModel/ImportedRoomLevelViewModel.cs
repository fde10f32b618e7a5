using System.Collections.Generic;
using Desktop.Rooms.ImportRooms.Model;

namespace Desktop.Rooms.ImportRooms.ViewModel
{
    /// <summary>
    /// A level of the external model with its spaces not yet in the database; only selected
    /// levels are imported.
    /// </summary>
    public class ImportedRoomLevelViewModel
    {
        public ImportedRoomLevelViewModel(string name, IEnumerable<ISpatialExternalItem> rooms)
        {
            Name = name;
            Rooms = new List<ISpatialExternalItem>(rooms);
        }

        public string Name { get; }

        public IList<ISpatialExternalItem> Rooms { get; }

        public bool IsSelected { get; set; } = true;
    }
}
