using Domain;
using Frontend.Infrastructure.Documents;

namespace Desktop.Common.Files
{
    /// <summary>
    /// Saves a file: its new content to the document storage, then the items it is attached to
    /// (and its new size and revision) to the database.
    /// </summary>
    public interface IFilePersisterService
    {
        /// <summary>Both steps; the saved file, or null when a step failed.</summary>
        FileMeta Save(IFileProgress progress);

        /// <summary>Sends the new content, if there is one; false when that failed.</summary>
        bool SaveFileToStorage(IFileProgress progress);

        /// <summary>Writes the file's rows; the saved file, or null when that failed.</summary>
        FileMeta SaveToDb();
    }

    /// <summary>Gives the persister of a file with what is to be saved of it.</summary>
    public interface IFilePersisterServiceFactory
    {
        IFilePersisterService GetFor(FileMeta file, FileData data);
    }
}
