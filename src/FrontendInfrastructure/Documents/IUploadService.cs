using Domain;

namespace Frontend.Infrastructure.Documents
{
    /// <summary>
    /// Sends a local file as a document (a new one, or a replacement when the metadata is not new)
    /// and returns the document's id.
    /// </summary>
    public interface IUploadService
    {
        int Upload(FileMeta fileMeta, string inputPath, IFileProgress progress);
    }
}
