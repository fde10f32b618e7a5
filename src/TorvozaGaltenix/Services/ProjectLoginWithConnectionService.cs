/*
 * Logs into a project over a direct SQL connection and makes that connection current only after
 * the user, app data and project list have all loaded through it. Login first disconnects any
 * existing connections and sets the QueryLegacy kill switch to false. On any failure it
 * disconnects again, sets the kill switch to true and rethrows. The schema version check runs
 * last; in debug builds an outdated version only logs a warning, and otherwise it throws, which
 * the catch turns into the same cleanup.
 */
using System;
using System.Security;
using Frontend.Infrastructure.Data;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.SQL;
using Languages;
using Desktop.Common.Connection.Infrastructure;

namespace Torvoza.Galtenix.Services
{
    public sealed class ProjectLoginWithConnectionService : IProjectLoginWithConnectionService
    {
        private readonly IProjectBuilder projectBuilder;
        private readonly ISqlSchemaVersionValidator sqlSchemaVersionValidator;

        public ProjectLoginWithConnectionService(IProjectBuilder projectBuilder, ISqlSchemaVersionValidator sqlSchemaVersionValidator)
        {
            this.projectBuilder = projectBuilder;
            this.sqlSchemaVersionValidator = sqlSchemaVersionValidator;
        }

        public ProjectLoginResult Login(string applicationName, string username, SecureString password,
            string server, string database)
        {
            ClearConnectionInstance();
            QueryLegacy.SetKillSwitch(false);

            try
            {
                var connection = new SqlConnection();
                // The port is fixed at 5432, and a failed connect throws the connection's own
                // Error.
                if (!connection.Connect(applicationName, username, password, server, 5432, database))
                {
                    throw connection.Error;
                }

                // Query errors throw, so the failure handling below clears the connection; a
                // throwing executer shows no dialog.
                var executer = new SqlExecuterWithConnection(connection, SqlQueryErrorHandling.Throw, null);
                var user = projectBuilder.GetCurrentUser(username, password, executer);

                // GetCurrentUser returning null is turned into a localized not-allowed error,
                // which goes through the same cleanup as any other failure.
                if (user == null)
                {
                    throw new InvalidOperationException(Language.GetLang("LANG_NOT_ALLOWED_IN_THIS_DB"));
                }

                var appData = projectBuilder.GetAppData(executer, server, database, user);
                var projects = projectBuilder.GetSelectedProjects(appData, user, executer);

                // Current is set before the schema check, so if the check throws, the catch still
                // disconnects this connection.
                SetConnectionInstance(connection);
                VerifySqlSchemaVersion();
                return new ProjectLoginResult(appData, user, projects);
            }
            catch (Exception)
            {
                ClearConnectionInstance();
                QueryLegacy.SetKillSwitch(true);
                throw;
            }
        }

        public void LogOut()
        {
            ClearConnectionInstance();
        }

        private static void SetConnectionInstance(SqlConnection connection)
        {
            SqlConnection.Current = connection;
        }

        private static void ClearConnectionInstance()
        {
            SqlConnection.DisconnectAll();
        }

        private void VerifySqlSchemaVersion()
        {
            if (Infrastructure.GaltenixInfo.DebugBuild())
            {
                if (sqlSchemaVersionValidator.IsValidVersion() == false)
                    Infrastructure.GaltenixLogger.LogWarning<SqlSchemaVersionValidator>("The SQL schema version (migration number) of the current SQL connection is outdated.");
            }
            else
            {
                sqlSchemaVersionValidator.ThrowIfInvalidVersion();
            }
        }
    }
}
