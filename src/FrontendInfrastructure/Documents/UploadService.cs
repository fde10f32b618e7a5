using System;
using System.IO;
using Domain;
using Frontend.Infrastructure.FileServices;
using Torvoza.Galtenix.Fileservice.Upload;

namespace Frontend.Infrastructure.Documents
{
    /// <summary>
    /// Sends a document to the document service: create (a new document) or replace (metadata
    /// that is not new), the content in chunks, then appendFinished. Progress is the bytes sent;
    /// a failure is reported to the progress and gives 0.
    /// </summary>
    public class UploadService : IUploadService
    {
        private readonly IFileServicePreferences preferences;

        public UploadService(IFileServicePreferences preferences)
        {
            this.preferences = preferences;
        }

        public int Upload(FileMeta fileMeta, string inputPath, IFileProgress progress)
        {
            var maxSize = preferences.FileMaxSizeInMegaByte;
            if (maxSize > 0 && fileMeta.Size > maxSize * 1024L * 1024L)
            {
                progress.ReportError($"{fileMeta.Name}: the document is larger than {maxSize} MB.");
                return 0;
            }

            try
            {
                using (var client = new FileServiceClient<FileUploadPortType>(preferences))
                using (var input = File.OpenRead(inputPath))
                {
                    var id = fileMeta.IsNew
                        ? client.Port.create(new createRequest
                        {
                            server = preferences.ServerName, database = preferences.DatabaseName, user = preferences.UserName, password = preferences.Password,
                            source = fileMeta.DatabaseSource, name = fileMeta.Name, type = fileMeta.Type, size = fileMeta.Size, revision = fileMeta.Revision
                        }).@return
                        : client.Port.replace(new replaceRequest
                        {
                            server = preferences.ServerName, database = preferences.DatabaseName, user = preferences.UserName, password = preferences.Password,
                            fileId = fileMeta.Id, name = fileMeta.Name, type = fileMeta.Type, size = fileMeta.Size, revision = fileMeta.Revision
                        }).@return;

                    var buffer = new byte[FileServiceClient<FileUploadPortType>.ChunkSize];
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        var chunk = new byte[read];
                        Array.Copy(buffer, chunk, read);
                        progress?.ProgressChanged(client.Port.append(new appendRequest { fileId = id, data = chunk }).@return);
                    }

                    client.Port.appendFinished(new appendFinishedRequest { fileId = id });
                    return id;
                }
            }
            catch (Exception exception)
            {
                progress?.ReportError($"{fileMeta.Name}: {exception.Message}", exception.ToString());
                return 0;
            }
        }
    }
}
