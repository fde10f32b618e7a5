using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Login
{
    /// <summary>
    /// Logs the host application in and out and keeps the login status up to date.
    /// </summary>
    public interface ILoginProvider
    {
        /// <summary>
        /// Returns whether the user is logged in afterwards.
        /// </summary>
        Task<bool> NotifyAndLoginAsync(CancellationToken cancellationToken = default);

        Task NotifyAndLogoutAsync(CancellationToken cancellationToken = default);
    }
}
