using Integration.Concepts.Model;

namespace Integration.Concepts.ExternalDataSources.Rooms
{
    /// <summary>
    /// A room level (storey) in an external application, matched with the database's room levels;
    /// no source supplies one yet.
    /// </summary>
    public interface IExternalRoomLevel : IExternalItem
    {
    }
}
