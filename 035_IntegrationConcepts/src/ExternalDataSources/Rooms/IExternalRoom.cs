using Integration.Concepts.Model;

namespace Integration.Concepts.ExternalDataSources.Rooms
{
    /// <summary>
    /// A room (space, zone) in an external application.
    /// </summary>
    public interface IExternalRoom : IExternalItem
    {
        string Name { get; }

        string Number { get; }
    }
}
