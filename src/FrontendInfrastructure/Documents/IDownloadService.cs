namespace Frontend.Infrastructure.Documents
{
    /// <summary>Fetches a stored document by its id into a local file, reporting progress.</summary>
    public interface IDownloadService
    {
        bool Download(int fileId, string targetPath, IFileProgress progress);
    }
}
