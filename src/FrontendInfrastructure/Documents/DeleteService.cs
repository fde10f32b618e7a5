using Frontend.Infrastructure.FileServices;
using Torvoza.Galtenix.Fileservice.Delete;

namespace Frontend.Infrastructure.Documents
{
    /// <summary>
    /// Deletes a document at the document service; its faults and connection errors reach the
    /// caller (FileServiceManager reports them).
    /// </summary>
    public class DeleteService : IDeleteService
    {
        private readonly IFileServicePreferences preferences;

        public DeleteService(IFileServicePreferences preferences)
        {
            this.preferences = preferences;
        }

        public void Delete(int fileId)
        {
            using (var client = new FileServiceClient<FileDeletePortType>(preferences))
            {
                client.Port.delete(new deleteRequest
                {
                    server = preferences.ServerName, database = preferences.DatabaseName, user = preferences.UserName, password = preferences.Password, fileId = fileId
                });
            }
        }
    }
}
