using Desktop.Rooms.ImportRooms.Model;
using Integration.Concepts.Model;

namespace Integration.Concepts.ExternalDataSources.Rooms
{
    /// <summary>
    /// A room (space, zone) in an external application.
    /// </summary>
    public interface IExternalRoom : IExternalItem, ISpatialExternalItem
    {
        string Name { get; }

        string Number { get; }
    }
}
