using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Helpers;

namespace Frontend.Infrastructure.Login
{
    /// <summary>
    /// Base of the host applications' login providers: the subclass logs in and out, this class
    /// records the outcome in the login status. Only a successful login marks the status logged in.
    /// </summary>
    public abstract class LoginProvider : ILoginProvider
    {
        private readonly ILoginStatus loginStatus;

        protected LoginProvider(ISafeExecutor safeExecutor, ILoginStatus loginStatus)
        {
            SafeExecutor = safeExecutor;
            this.loginStatus = loginStatus;
        }

        protected ISafeExecutor SafeExecutor { get; }

        public async Task<bool> NotifyAndLoginAsync(CancellationToken cancellationToken = default)
        {
            var isLoggedIn = await LoginOnlyAsync(cancellationToken);
            loginStatus.IsLoggedIn = isLoggedIn;
            return isLoggedIn;
        }

        /// <summary>
        /// Logs out only while logged in, so a second call (at exit after a logout) does nothing.
        /// </summary>
        public async Task NotifyAndLogoutAsync(CancellationToken cancellationToken = default)
        {
            if (!loginStatus.IsLoggedIn)
            {
                return;
            }

            loginStatus.IsLoggedIn = false;
            await LogOutOnlyAsync(cancellationToken);
        }

        public abstract Task<bool> LoginOnlyAsync(CancellationToken cancellationToken);

        public abstract Task LogOutOnlyAsync(CancellationToken cancellationToken);
    }
}
