/*
 * Hands out HTTP clients for Bimplus that carry a current access token, and runs login,
 * remember-me reauthorization and logout. Each call takes a client from the factory and asks the
 * token provider for cached connection info. The authorizer then writes that info into the
 * authorization header. Logins store their result in the token provider, which holds the state
 * shared by all later calls, so a login must succeed before GetHttpClientAsync returns a client
 * instead of throwing.
 */
namespace Integration.Bimplus.Http {
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Microsoft.Extensions.Logging;

    public class BimplusHttpClientHandler : IBimplusHttpClientHandler {
        public const string BimplusHttpClientName = "BimplusHttpClientFactory";
        private readonly IBimplusHttpClientFactory clientFactory;
        private readonly ITokenProvider tokenProvider;
        private readonly IBimplusHttpAuthorizer authorizer;
        private readonly ILogger<BimplusHttpClientHandler> logger;

        public BimplusHttpClientHandler(IBimplusHttpClientFactory clientFactory, IBimplusHttpAuthorizer authorizer, ITokenProvider tokenProvider, ILogger<BimplusHttpClientHandler> logger) {
            this.clientFactory = clientFactory;
            this.tokenProvider = tokenProvider;
            this.authorizer = authorizer;
            this.logger = logger;
        }

        public async Task<HttpClient> GetHttpClientAsync() {
            HttpClient httpClient = this.clientFactory.CreateClient();

            var autoReconnect = true;
            // With autoReconnect, an expired access token may be renewed through the remember-me
            // token. If nothing usable is cached, the caller gets BimplusUnauthorizedException.
            if (!await this.TrySetAccessTokenAsync(httpClient, autoReconnect)) {
                throw new BimplusUnauthorizedException("Not authenticated");
            }

            return httpClient;
        }

        public async Task<BimplusConnectionInfo> AuthorizeAsync(BimplusLogin loginInfo) {
            // always initialize client if not already done,
            // but ensure a new login for already initialized
            // http clients.
            HttpClient httpClient = this.clientFactory.CreateClient();
            await this.authorizer.RevokeAsync(httpClient);
            BimplusConnectionInfo result = await this.authorizer.AuthorizeAsync(httpClient, loginInfo.UserId, loginInfo.Password);

            this.logger.LogInformation("Successfull logged in {user} to Bimplus", loginInfo.UserId);

            // Storing the result makes it the source for later GetHttpClientAsync calls.
            // SetConnectionInfo throws ArgumentException if the remember-me token has already
            // expired.
            this.tokenProvider.SetConnectionInfo(result);
            return result;
        }

        public async Task<BimplusConnectionInfo> ReauthorizeAsync(BimplusRememberMe connectionInfo) {
            HttpClient httpClient = this.clientFactory.CreateClient();
            await this.authorizer.RevokeAsync(httpClient);
            BimplusConnectionInfo result = await this.authorizer.ReauthorizeAsync(httpClient, connectionInfo);

            this.logger.LogInformation("Successful reauthorization to Bimplus");

            this.tokenProvider.SetConnectionInfo(result);
            return result;
        }

        public bool IsAuthorizated() {
            // always initialize client if not already done
            HttpClient httpClient = this.clientFactory.CreateClient();
            // A new client has no header yet, so the cached token is set on it first; without
            // autoReconnect this completes at once and calls no server.
            this.TrySetAccessTokenAsync(httpClient, autoReconnect: false).GetAwaiter().GetResult();
            return this.authorizer.IsAuthorizated(httpClient);
        }

        public async Task DisconnectAsync() {
            // always initialize client if not already done
            HttpClient httpClient = this.clientFactory.CreateClient();
            // The server-side revoke is sent only when an unexpired access token could be set. No
            // reconnect is tried just to log out.
            if (await this.TrySetAccessTokenAsync(httpClient, autoReconnect: false)) {
                await this.authorizer.RevokeAsync(httpClient);
            }

            // The local token and user are dropped whether or not the server revoke ran, so
            // GetHttpClientAsync throws until the next login.
            this.tokenProvider.Revoke(httpClient);
        }

        private async Task<bool> TrySetAccessTokenAsync(HttpClient httpClient, bool autoReconnect) {
            BimplusConnectionInfo connectionInfo = await this.tokenProvider.TryGetAccessTokenAsync(httpClient, this.authorizer, autoReconnect);

            if (connectionInfo != null) {
                // The header is written only when connection info exists; otherwise the client is
                // left as the factory made it.
                this.authorizer.SetAuthorizationHeader(httpClient, connectionInfo);
            }

            return connectionInfo != null;
        }
    }
}
