namespace Integration.Concepts.ExternalDataSources.Rooms
{
    /// <summary>
    /// The spaces an external model holds for the rooms of one room level; no source supplies it
    /// yet.
    /// </summary>
    public class RoomLevelQueryResult
    {
    }
}
