/*
 * Chooses between password-connection login and OIDC login. Before either one, it logs out of both
 * services and closes the currently open project. LogOut can also be called on its own and runs
 * the same three steps in a fixed order.
 */
using Desktop.Common.Login;
using Torvoza.Galtenix.Classes;
using System.Security;

namespace Torvoza.Galtenix.Services
{
    public class ProjectLoginService : IProjectLoginService
    {
        private readonly IProjectLoginWithConnectionService projectLoginWithConnectionService;
        private readonly IProjectLoginWithOidcService projectLoginWithOidcService;

        public ProjectLoginService(IProjectLoginWithConnectionService projectLoginWithConnectionService, IProjectLoginWithOidcService projectLoginWithOidcService)
        {
            this.projectLoginWithConnectionService = projectLoginWithConnectionService;
            this.projectLoginWithOidcService = projectLoginWithOidcService;
        }

        public ProjectLoginResult LoginWithConnection(string applicationName, string username, SecureString password, string server, string database)
        {
            // Logging out first means that a failed login still leaves no earlier session or
            // project open.
            LogOut();
            return projectLoginWithConnectionService.Login(applicationName, username, password, server, database);
        }

        public ProjectLoginResult LoginWithOidc(string applicationName, ILoginData loginData, string sqlProxyUrl)
        {
            LogOut();
            return projectLoginWithOidcService.Login(applicationName, loginData, sqlProxyUrl);
        }

        public void LogOut()
        {
            projectLoginWithConnectionService.LogOut();
            projectLoginWithOidcService.LogOut();
            CloseCurrentProject();
        }

        private static void CloseCurrentProject()
        {
            // There is nothing to close when there is no current project or it has no app data,
            // and in that case CurrentInstance is left unchanged.
            if (ProjectBase.CurrentInstance == null || ProjectBase.CurrentInstance.AppData == null) return;
            ProjectBase.CurrentInstance.AppData.Close();
            ProjectBase.CurrentInstance = null;
        }
    }
}
