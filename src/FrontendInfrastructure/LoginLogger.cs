/*
 * Records a project login by inserting one row into user_log with the project id and a client
 * string made of the application name and GaltenixInfo.GetVersion(), separated by a space. The
 * sync and async methods build the same query and parameters and differ only in the executer call
 * they use.
 */
using System.Threading;
using System.Threading.Tasks;
using Domain;

using Frontend.Infrastructure.BugReporting;

using Infrastructure;
using Infrastructure.Data;
using Infrastructure.Extensions;

namespace Frontend.Infrastructure
{
    public class LoginLogger : ILoginLogger
    {
        private readonly IEnvironmentInformationProvider environmentInformationProvider;
        private readonly ISqlExecuter sqlExecuter;

        public LoginLogger(IEnvironmentInformationProvider environmentInformationProvider, ISqlExecuter sqlExecuter)
        {
            this.environmentInformationProvider = environmentInformationProvider;
            this.sqlExecuter = sqlExecuter;
        }

        public void LogProjectLogin(IProject project)
        {
            project.ThrowIfNull(nameof(project));

            var envInfo = environmentInformationProvider.GetEnvironmentInformation();
            // The values are bound through named parameters (":project_id", ":client") rather than
            // spliced into the SQL text.
            var query = "INSERT INTO user_log (project_id, client) VALUES (:project_id, :client);";

            var parameters = new ParamDictionary { { "project_id", project.Id }, { "client", $"{envInfo.ApplicationName} {GaltenixInfo.GetVersion()}" } };

            sqlExecuter.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// Throws synchronously for a null project, before any task is created, and returns the
        /// executer's task directly without awaiting it.
        /// </summary>
        public Task LogProjectLoginAsync(IProject project, CancellationToken cancellationToken = default)
        {
            project.ThrowIfNull(nameof(project));

            var envInfo = environmentInformationProvider.GetEnvironmentInformation();
            var query = "INSERT INTO user_log (project_id, client) VALUES (:project_id, :client);";
            var parameters = new ParamDictionary { { "project_id", project.Id }, { "client", $"{envInfo.ApplicationName} {GaltenixInfo.GetVersion()}" } };

            return sqlExecuter.ExecuteNonQueryAsync(query, parameters, cancellationToken);
        }
    }
}
