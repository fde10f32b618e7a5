/*
 * Holds settable values describing the server, database, module, user and application that go with
 * a bug report. Consumers read them through the read-only IEnvironmentInformation.
 */
using Languages;

namespace Frontend.Infrastructure.BugReporting
{
    public class EnvironmentInformation : IEnvironmentInformation
    {
        public string ServerName { get; set; }
        public string ServerVersion { get; set; }
        public string DatabaseName { get; set; }
        public string Module { get; set; }
        public string AdditionalInformation { get; set; }
        public string Email { get; set; }
        public string FullName { get; set; }
        public string UserPermissions { get; set; }

        public string ApplicationName { get; set; }

    }
}
