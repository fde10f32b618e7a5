/*
 * Logs into a project through an SQL proxy that uses OIDC tokens, keeping all connection state in
 * process-wide settings instead of a connection object. Login clears those settings, then sets the
 * proxy options, token endpoint and token holder, and checks the schema version. It then loads the
 * user, the app data and the project matching loginData.ProjectId through the executer from the
 * container. Any exception clears the settings again and rethrows, so LogOut and the failure path
 * share ClearGlobalSqlProxySettings.
 */
using System;
using System.Linq;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Oidc.ModernLogin;
using Frontend.Infrastructure.Options;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.SQL;
using Infrastructure.Data;
using Infrastructure.Helpers;
using Desktop.Common.Login;
using Frontend.Infrastructure.Data;
using Domain;
using Infrastructure;
using Languages;

namespace Torvoza.Galtenix.Services
{
    public sealed class ProjectLoginWithOidcService : IProjectLoginWithOidcService
    {
        private readonly IProjectBuilder projectBuilder;
        private readonly ISqlSchemaVersionValidator sqlSchemaVersionValidator;
        private readonly ModernLoginOptions modernLoginOptions;
        private readonly Func<IModernTokenHolder> modernTokenHolder;

        public ProjectLoginWithOidcService(IProjectBuilder projectBuilder, ISqlSchemaVersionValidator sqlSchemaVersionValidator,
            ModernLoginOptions modernLoginOptions, Func<IModernTokenHolder> modernTokenHolder)
        {
            this.projectBuilder = projectBuilder;
            this.sqlSchemaVersionValidator = sqlSchemaVersionValidator;
            this.modernLoginOptions = modernLoginOptions;
            this.modernTokenHolder = modernTokenHolder;
        }

        public ProjectLoginResult Login(string applicationName, ILoginData loginData, string sqlProxyUrl)
        {
            LogOut();

            try
            {
                SetGlobalSqlProxySettings(applicationName, loginData, sqlProxyUrl);
                // The check runs after the proxy settings are in place and before any user data is
                // read.
                VerifySqlSchemaVersion();

                var executer = Container.Instance.Get<ISqlExecuter>();
                // Only the host part of the proxy URL is kept as the server name; the scheme, port
                // and path are dropped.
                var server = new Uri(sqlProxyUrl).Host;
                // The user is loaded by name with an empty secure-string password in place of a
                // real one.
                var user = new UserBuilder(() => new UserDataReader(executer)).LoadUser(loginData.Username, PasswordHelper.ConvertToSecureString(string.Empty), executer);

                if (user == null)
                {
                    throw new InvalidOperationException(Language.GetLang("LANG_NOT_ALLOWED_IN_THIS_DB"));
                }

                var appData = projectBuilder.GetAppData(executer, server, loginData.Database, user);
                // SingleOrDefault yields null when no project has the requested id, so the result
                // then holds a one-element array containing null. More than one match throws and
                // triggers the cleanup.
                var project = projectBuilder.GetSelectedProjects(appData, user, executer).SingleOrDefault(x => x.Id == loginData.ProjectId);

                return new ProjectLoginResult(appData, user, new[] { project });
            }
            catch (Exception)
            {
                ClearGlobalSqlProxySettings();
                throw;
            }
        }

        public void LogOut()
        {
            ClearGlobalSqlProxySettings();
        }

        private void SetGlobalSqlProxySettings(string applicationName, ILoginData loginData, string sqlProxyUrl)
        {
            // The database name is trimmed before it is stored.
            SqlProxyExecutorOptionsForClient.Instance = new SqlProxyExecutorOptionsForClient(loginData.Database.Trim(), applicationName);
            SqlProxyServerOptionsMapper.SetInstance(sqlProxyUrl);
            // The token goes to the refreshing holder the token handler reads (017 ModernLogin).
            modernLoginOptions.TokenEndpoint = loginData.TokenEndpoint;
            modernTokenHolder().Initialize(loginData.AccessToken, loginData.ExpiresIn, loginData.RefreshToken);
        }

        private void ClearGlobalSqlProxySettings()
        {
            SqlProxyExecutorOptionsForClient.Instance = null;
            SqlProxyServerOptionsMapper.ClearInstance();
            // The holder factory is called on each set and clear rather than its result being
            // kept.
            modernTokenHolder().Deinitialize();
        }

        private void VerifySqlSchemaVersion()
        {
            if (GaltenixInfo.DebugBuild())
            {
                if (sqlSchemaVersionValidator.IsValidVersion() == false)
                    GaltenixLogger.LogWarning<SqlSchemaVersionValidator>("The SQL schema version (migration number) of the current SQL connection is outdated.");
            }
            else
            {
                sqlSchemaVersionValidator.ThrowIfInvalidVersion();
            }
        }
    }
}
