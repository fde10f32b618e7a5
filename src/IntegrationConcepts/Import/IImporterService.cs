namespace Integration.Concepts.Import
{
    /// <summary>
    /// A service that imports items of TItem; the container hands it the import persister.
    /// </summary>
    public interface IImporterService<TItem>
    {
    }
}
