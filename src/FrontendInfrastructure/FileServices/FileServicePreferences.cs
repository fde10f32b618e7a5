using Domain;
using Frontend.Infrastructure.Credentials;
using Infrastructure.Preferences;

namespace Frontend.Infrastructure.FileServices
{
    /// <summary>
    /// The document service of the open project: the project's server and database, the signed-in
    /// user (with the password remembered for that server, if any), and the service's address and
    /// largest document from the database preferences "file-service-url" (default: port 8080 of
    /// the project's server) and "file-max-size" (in MB, 0 or missing: no limit).
    /// </summary>
    public class FileServicePreferences : IFileServicePreferences
    {
        private readonly IProject project;
        private readonly IUserIdentity user;
        private readonly ICredentialsHelper credentials;
        private readonly IDbPreferenceService dbPreferenceService;

        public FileServicePreferences(IProject project, IUserIdentity user, ICredentialsHelper credentials, IDbPreferenceService dbPreferenceService)
        {
            this.project = project;
            this.user = user;
            this.credentials = credentials;
            this.dbPreferenceService = dbPreferenceService;
        }

        public string ServerName => project.ServerName;

        public string DatabaseName => project.DatabaseName;

        public string UserName => user.UserName;

        public string Password => credentials.RetrieveCredentials(ServerName, UserName)?.GetUnprotectedPassword() ?? string.Empty;

        public string FileServiceUrl => dbPreferenceService.GetPreference("file-service-url", "http://" + ServerName + ":8080/wsFile/");

        public int FileMaxSizeInMegaByte => dbPreferenceService.GetPreference("file-max-size", 0);
    }
}
