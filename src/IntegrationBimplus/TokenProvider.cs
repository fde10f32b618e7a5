/*
 * Decides how a BIM+ HttpClient gets authenticated, using a token cache keyed by server address.
 * SetConnectionInfo seeds the cache with a saved remember-me token but no access token, and
 * LoginAsync caches the result of a password login. TrySetAccessTokenAsync looks up the client's
 * BaseAddress and uses a still-valid access token, or else refreshes with the remember-me token
 * and caches the new info. It returns false when neither works, so the caller can fall back to a
 * password login.
 */
using Integration.Bimplus.ConfigSettings;
using Infrastructure.StaticProxies;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Integration.Bimplus
{
    internal class TokenProvider: ITokenProvider
    {
        private readonly ILogger<TokenProvider> logger;
        private readonly ITokenCacheManager tokenCache;
        private readonly IDateTimeProxy dateTimeProxy;

        public TokenProvider(
            ITokenCacheManager tokenCache,
            IDateTimeProxy dateTimeProxy,
            ILogger<TokenProvider> logger)
        {
            this.logger = logger;
            this.tokenCache = tokenCache;
            this.dateTimeProxy = dateTimeProxy;
        }

        public bool SetConnectionInfo(BimplusReconnectInfo reconnectInfo)
        {
            // An already expired reconnect token is rejected with ArgumentException instead of
            // being cached.
            if(dateTimeProxy.UtcNow > reconnectInfo.ReconnectTokenExpiresUtc)
            {
                throw new ArgumentException("Reconnect token expired", 
                    nameof(reconnectInfo));
            }

            // No access token or token expiry is set here, so the first TrySetAccessTokenAsync for
            // this server goes straight to the refresh path.
            var info = new BimplusConnectionInfo
            {
                Server = reconnectInfo.Server,
                ReconnectToken = reconnectInfo.ReconnectToken,
                ReconnectTokenExpiresUtc = reconnectInfo.ReconnectTokenExpiresUtc,
                ClientId = reconnectInfo.ClientId
            };
            tokenCache.AddOrUpdateToken(info);
            return true;
        }

        public async Task<bool> LoginAsync(HttpClient http, IBimplusHttpAuthorizer client, BimplusLogin loginInfo)
        {
            var conn = await client.AuthorizeAsync(http, loginInfo.UserId, loginInfo.Password);
            tokenCache.AddOrUpdateToken(conn);
            return true;
        }

        public async Task<bool> TrySetAccessTokenAsync(HttpClient http, IBimplusHttpAuthorizer authorizer)
        {
            // The client's BaseAddress must already be set, as the factory does, because its text
            // is the cache key.
            var connectionString = http.BaseAddress.ToString();
            if(tokenCache.TryGetToken(connectionString, out var connectionInfo))
            {
                var now = dateTimeProxy.UtcNow;
                // The comparison is strict, so a token expiring exactly now counts as expired.
                if(now < connectionInfo.TokenExpiresUtc)
                {
                    authorizer.SetAuthorizationHeader(http, connectionInfo);
                    return true;
                }
                // For example, if the access token expired at 11:00 and the remember-me token
                // expires tomorrow, a call at 11:05 refreshes here.
                if (!string.IsNullOrEmpty(connectionInfo.ReconnectToken) &&
                    now < connectionInfo.ReconnectTokenExpiresUtc)
                {
                    logger.LogInformation("Access token expired, refreshing using 'remember_me'-token");
                    connectionInfo = await ReauthenticateAsync(http, authorizer, connectionInfo);
                    // Caching the refreshed info keeps later calls off the refresh path until the
                    // new access token expires.
                    tokenCache.AddOrUpdateToken(connectionInfo);
                    authorizer.SetAuthorizationHeader(http, connectionInfo);
                    return true;
                }
            }
            // The result is false when the server has no cache entry, or when both its access
            // token and its remember-me token are unusable.
            return false;
        }

        private async Task<BimplusConnectionInfo> ReauthenticateAsync(HttpClient http,
            IBimplusHttpAuthorizer authorizer, BimplusConnectionInfo connectionInfo)
        {
            return await authorizer.ReauthorizeAsync(http, connectionInfo);
        }
    }
}
