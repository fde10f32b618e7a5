using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;

namespace Integration.Concepts.Import
{
    /// <summary>
    /// The persister an importer service saves imported items with, in place of the plain one
    /// (the container hands it to IImporterService implementations alone).
    /// </summary>
    public interface IImportPersister<in TItem> : IDbItemPersister<TItem>
        where TItem : DbParametricItem
    {
    }
}
