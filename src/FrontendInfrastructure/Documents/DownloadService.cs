using System;
using System.IO;
using Frontend.Infrastructure.FileServices;
using Torvoza.Galtenix.Fileservice.Download;

namespace Frontend.Infrastructure.Documents
{
    /// <summary>
    /// Fetches a document from the document service into a local file: start gives its size, read
    /// its content in chunks. Progress is the bytes received; a failure is reported to the progress
    /// and gives false.
    /// </summary>
    public class DownloadService : IDownloadService
    {
        private readonly IFileServicePreferences preferences;

        public DownloadService(IFileServicePreferences preferences)
        {
            this.preferences = preferences;
        }

        public bool Download(int fileId, string targetPath, IFileProgress progress)
        {
            try
            {
                using (var client = new FileServiceClient<FileDownloadPortType>(preferences))
                {
                    var size = client.Port.start(new startRequest
                    {
                        server = preferences.ServerName, database = preferences.DatabaseName, user = preferences.UserName, password = preferences.Password, fileId = fileId
                    }).@return;

                    using (var output = File.Create(targetPath))
                    {
                        while (output.Length < size)
                        {
                            var chunk = client.Port.read(new readRequest { fileId = fileId, offset = (int)output.Length, length = FileServiceClient<FileDownloadPortType>.ChunkSize }).@return;
                            if (chunk == null || chunk.Length == 0)
                                throw new EndOfStreamException($"The document service sent {output.Length} of {size} bytes.");
                            output.Write(chunk, 0, chunk.Length);
                            progress?.ProgressChanged((int)output.Length);
                        }
                    }

                    return true;
                }
            }
            catch (Exception exception)
            {
                progress?.ReportError(exception.Message, exception.ToString());
                return false;
            }
        }
    }
}
