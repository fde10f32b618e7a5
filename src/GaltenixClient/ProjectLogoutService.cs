using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Login;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Services;

namespace Galtenix.Client
{
    /// <summary>
    /// Logs the client out of its project: the login service ends the session (connection or
    /// tokens), and no project is open afterwards.
    /// </summary>
    public sealed class ProjectLogoutService : IProjectLogoutService
    {
        private readonly IProjectLoginService projectLoginService;

        public ProjectLogoutService(IProjectLoginService projectLoginService)
        {
            this.projectLoginService = projectLoginService;
        }

        public Task LogOutAsync(CancellationToken cancellationToken)
        {
            projectLoginService.LogOut();
            ProjectBase.CurrentInstance = null;
            return Task.CompletedTask;
        }
    }
}
