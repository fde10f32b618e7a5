/*
 * Tracks the logged-in user and returns that user's cached Bimplus connection info, renewing an
 * expired access token with the remember-me token when asked. The user id field is the only state
 * held here: logins set it and Revoke clears it. Token lookups need that id together with the
 * client's BaseAddress as the cache key. Callers must therefore log in or call SetConnectionInfo
 * before TryGetAccessTokenAsync can return anything.
 */
namespace Integration.Bimplus.Http {
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Infrastructure;
    using Infrastructure.Extensions;
    using Infrastructure.StaticProxies;
    using Microsoft.Extensions.Logging;

    public class TokenProvider : ITokenProvider {
        private readonly ILogger<TokenProvider> logger;
        private readonly ITokenCacheManager tokenCache;
        private readonly IDateTimeProxy dateTimeProxy;

        private String userId;

        public TokenProvider(ITokenCacheManager tokenCache, IDateTimeProxy dateTimeProxy, ILogger<TokenProvider> logger) {
            this.logger = logger;
            this.tokenCache = tokenCache;
            this.dateTimeProxy = dateTimeProxy;
        }

        public bool SetConnectionInfo(BimplusConnectionInfo connectionInfo) {
            // Rejects info whose remember-me token is already past expiry, even when its access
            // token is still valid.
            if (this.dateTimeProxy.UtcNow > connectionInfo.ReconnectTokenExpiresUtc) {
                throw new ArgumentException("Reconnect token expired", nameof(connectionInfo));
            }

            this.userId = connectionInfo.UserId;
            // Throws UriFormatException unless Server is an absolute URI.
            this.tokenCache.AddOrUpdateToken(new Uri(connectionInfo.Server, UriKind.Absolute), connectionInfo.UserId, connectionInfo);
            return true;
        }

        public async Task<bool> LoginAsync(HttpClient http, IBimplusHttpAuthorizer client, BimplusLogin loginInfo) {
            BimplusConnectionInfo connectionInfo = await client.AuthorizeAsync(http, loginInfo.UserId, loginInfo.Password);
            this.userId = connectionInfo.UserId;
            // The entry is keyed by the login's user id, while lookups use the id returned by the
            // server, so the two must match ignoring case.
            this.tokenCache.AddOrUpdateToken(http.BaseAddress, loginInfo.UserId, connectionInfo);
            return true;
        }

        public async Task<BimplusConnectionInfo> TryGetAccessTokenAsync(HttpClient http, IBimplusHttpAuthorizer authorizer, bool autoReconnect) {
            // note: The bimplus server-uri is used, not the server we logged in to.
            if (!this.userId.IsNullOrEmpty() && this.tokenCache.TryGetToken(http.BaseAddress, this.userId, out BimplusConnectionInfo connectionInfo)) {
                // The cached info is returned as is only while strictly before expiry. For
                // example, with expiry at 10:00 and now at 10:05, control falls through to the
                // reconnect check.
                if (this.dateTimeProxy.UtcNow < connectionInfo.TokenExpiresUtc) {
                    return connectionInfo;
                }

                if (autoReconnect && this.CanAutoReconnect(connectionInfo)) {
                    this.logger.LogInformation("Access token expired, refreshing using 'remember_me'-token");
                    connectionInfo = await this.ReauthenticateAsync(http, authorizer, connectionInfo);
                    // The renewed info replaces the expired entry, so the next call finds the
                    // fresh token.
                    this.tokenCache.AddOrUpdateToken(http.BaseAddress, this.userId, connectionInfo);
                    return connectionInfo;
                }
            }

            // Null means no user, no cached entry, or an expired token that may not or cannot be
            // renewed. The expired entry stays cached.
            return null;
        }

        public void Revoke(HttpClient httpClient) {
            if (!this.userId.IsNullOrEmpty()) {
                this.tokenCache.ClearToken(httpClient.BaseAddress, this.userId);
                this.userId = null;
            }
        }

        private bool CanAutoReconnect(BimplusConnectionInfo connectionInfo) {
            DateTimeOffset utcNow = this.dateTimeProxy.UtcNow;
            return !String.IsNullOrEmpty(connectionInfo.ReconnectToken) // if we have a reconnect token and ...
                   && (utcNow < connectionInfo.ReconnectTokenExpiresUtc); // ... it hasn't expired, try reconnect
        }

        private async Task<BimplusConnectionInfo> ReauthenticateAsync(HttpClient http, IBimplusHttpAuthorizer authorizer, BimplusConnectionInfo connectionInfo) {
            return await authorizer.ReauthorizeAsync(http, connectionInfo);
        }
    }
}
