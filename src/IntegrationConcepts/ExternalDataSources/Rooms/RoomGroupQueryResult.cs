namespace Integration.Concepts.ExternalDataSources.Rooms
{
    /// <summary>
    /// The spaces an external model holds for the rooms of one room group; no source supplies
    /// it yet.
    /// </summary>
    public class RoomGroupQueryResult
    {
    }
}
