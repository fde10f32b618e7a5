using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Login
{
    /// <summary>
    /// Ends the open project's session.
    /// </summary>
    public interface IProjectLogoutService
    {
        Task LogOutAsync(CancellationToken cancellationToken);
    }
}
