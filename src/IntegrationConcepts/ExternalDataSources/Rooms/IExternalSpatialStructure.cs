namespace Integration.Concepts.ExternalDataSources.Rooms
{
    /// <summary>
    /// A node of an external model's spatial structure (site, building, storey); no source
    /// supplies one yet.
    /// </summary>
    public interface IExternalSpatialStructure
    {
    }
}
