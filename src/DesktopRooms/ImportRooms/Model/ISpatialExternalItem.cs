using Integration.Concepts.Model;

namespace Desktop.Rooms.ImportRooms.Model
{
    /// <summary>
    /// A space of an external model that can be imported as a room, on the level (storey) it
    /// stands on; sources that know no levels give null.
    /// </summary>
    public interface ISpatialExternalItem : IExternalItem
    {
        string Name { get; }

        string Number { get; }

        string LevelName => null;
    }
}
