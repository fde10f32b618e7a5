/*
 * Supplies the bearer token for outgoing requests. While the modern token holder is in use, its
 * token is returned. Otherwise a password-based token is cached and fetched again, through a
 * freshly created IPasswordTokenFetcher, whenever it is missing or expired.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Frontend.Infrastructure.Oidc.ModernLogin;

using Infrastructure.StaticProxies;

using Frontend.Infrastructure.Identity;

namespace Frontend.Infrastructure.Oidc
{
    internal class TokenHandler : ITokenHandler
    {
        private readonly ModernTokenHolder modernTokenHolder;
        private readonly Func<IPasswordTokenFetcher> passwordTokenFetcherFactory;
        private readonly IDateTimeProxy dateTimeProxy;

        private ExpiringToken passwordToken;

        public TokenHandler(ModernTokenHolder modernTokenHolder, Func<IPasswordTokenFetcher> passwordTokenFetcherFactory, IDateTimeProxy dateTimeProxy)
        {
            this.modernTokenHolder = modernTokenHolder;
            this.passwordTokenFetcherFactory = passwordTokenFetcherFactory;
            this.dateTimeProxy = dateTimeProxy;
        }

        public async Task<string> GetAsync(CancellationToken cancellationToken = default)
        {
            if (this.modernTokenHolder.InUse)
            {
                // No password fetch happens while the holder is in use, even if the holder's token
                // has expired.
                return this.modernTokenHolder.AccessToken;
            }
            return await this.HandlePasswordTokenAsync(cancellationToken);
        }

        private async Task<string> HandlePasswordTokenAsync(CancellationToken cancellationToken)
        {
            if (!this.ShouldFetchPasswordToken())
            {
                return this.passwordToken.AccessToken;
            }
            // A new fetcher is created for each fetch; if the fetch throws, the previous cached
            // token is left unchanged.
            this.passwordToken = await this.passwordTokenFetcherFactory.Invoke().FetchAsync(cancellationToken);
            return this.passwordToken.AccessToken;
        }

        private bool ShouldFetchPasswordToken()
        {
            if (this.passwordToken == null)
            {
                return true;
            }

            // The comparison is strict: with ExpiresAt at 11:00:00 UTC, the cached token is still
            // reused at exactly 11:00:00 and only refetched after that.
            if (this.dateTimeProxy.UtcNow > this.passwordToken.ExpiresAt)
            {
                return true;
            }

            return false;
        }
    }
}
