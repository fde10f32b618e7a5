/*
 * Logs in to the BIM+ service, refreshes that login, or revokes it, always through the
 * "/v2/authorize" endpoint of the HttpClient handed in. AuthorizeAsync posts the user's
 * credentials with RememberMe set and keeps the returned remember-me token. ReauthorizeAsync
 * trades that token for a new access token. Both turn expiry seconds into absolute UTC times from
 * the injected clock, then put the token on the client's default Authorization header. RevokeAsync
 * removes the header again.
 */
using Integration.Bimplus.ConfigSettings;
using Integration.Bimplus.Dtos;
using Infrastructure.StaticProxies;
using Microsoft.Extensions.Options;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Integration.Bimplus
{
    internal class BimplusHttpAuthorizer : IBimplusHttpAuthorizer
    {
        private readonly BimplusSettings settings;
        private readonly IDateTimeProxy dateTimeProxy;

        public BimplusHttpAuthorizer(IOptions<BimplusSettings> settings, IDateTimeProxy dateTimeProxy)
        {
            this.settings = settings.Value;
            this.dateTimeProxy = dateTimeProxy;
        }

        public async Task<BimplusConnectionInfo> AuthorizeAsync(HttpClient httpClient,
            string userId, string password)
        {
            // RememberMe true asks for a remember-me token, which ReauthorizeAsync can later use
            // without the password.
            var loginRequest = new AuthorizeRequestDto
            {
                UserId = userId,
                Password = password,
                ApplicationId = settings.Configuration.ApplicationId,
                RememberMe = true
            };

            var resp = await httpClient.PostAsJsonAsync("/v2/authorize", loginRequest);
            // Any non-success status is thrown as a BimplusException built from the response, so
            // no connection info is returned and no header is set.
            if (!resp.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(resp);
            }

            var content = await resp.Content.ReadAsAsync<RememberAuthorizeResponseDto>();
            // One clock reading, taken after the response arrives, serves both expiries. For
            // example, now 10:00:00 with ExpiresIn 3600 gives a TokenExpiresUtc of 11:00:00.
            var now = dateTimeProxy.UtcNow;
            var connectionInfo = new BimplusConnectionInfo()
            {
                Server = settings.Configuration.Server,
                TokenType = content.TokenType,
                Token = content.AccessToken,
                TokenExpiresUtc = now.AddSeconds(content.ExpiresIn),
                ClientId = content.ClientId,
                ReconnectToken = content.RememberMeToken,
                ReconnectTokenExpiresUtc = now.AddSeconds(content.RememberMeExpiresIn)
            };
            SetAuthorizationHeader(httpClient, connectionInfo);
            return connectionInfo;
        }

        public async Task<BimplusConnectionInfo> ReauthorizeAsync(HttpClient httpClient,
            BimplusReconnectInfo connectionInfo)
        {
            // This is checked locally before any request, so an expired remember-me token fails
            // fast with BimplusTokenExpiredException.
            if (dateTimeProxy.UtcNow > connectionInfo.ReconnectTokenExpiresUtc)
            {
                throw new BimplusTokenExpiredException();
            }

            var loginRequest = new ReauthorizeRequestDto
            {
                ApplicationId = settings.Configuration.ApplicationId,
                ClientId = connectionInfo.ClientId,
                RememberMe = true,
                RememberMeToken = connectionInfo.ReconnectToken
            };

            var resp = await httpClient.PostAsJsonAsync("/v2/authorize", loginRequest);
            if (!resp.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(resp);
            }

            // The refresh reply is read as the plain response, so the server, reconnect token and
            // reconnect expiry below are carried over from the input unchanged.
            var content = await resp.Content.ReadAsAsync<AuthorizeResponseDto>();
            var now = dateTimeProxy.UtcNow;
            var newConnectionInfo = new BimplusConnectionInfo()
            {
                Server = connectionInfo.Server,
                TokenType = content.TokenType,
                Token = content.AccessToken,
                TokenExpiresUtc = now.AddSeconds(content.ExpiresIn),
                ClientId = content.ClientId,
                ReconnectToken = connectionInfo.ReconnectToken,
                ReconnectTokenExpiresUtc = connectionInfo.ReconnectTokenExpiresUtc
            };
            SetAuthorizationHeader(httpClient, newConnectionInfo);
            return newConnectionInfo;
        }

        public async Task<bool> RevokeAsync(HttpClient httpClient)
        {
            var resp = await httpClient.DeleteAsync("/v2/authorize");
            // The header is cleared whatever the outcome of the delete; the return value only
            // reports whether the server accepted the revoke.
            httpClient.DefaultRequestHeaders.Authorization = null;
            return resp.IsSuccessStatusCode;
        }

        public void SetAuthorizationHeader(HttpClient httpClient,
            BimplusConnectionInfo connectionInfo)
        {
            // Because DefaultRequestHeaders is used, the token applies to every later request made
            // with this HttpClient instance.
            httpClient.DefaultRequestHeaders.Authorization =
                new System.Net.Http.Headers.AuthenticationHeaderValue(
                    connectionInfo.TokenType, connectionInfo.Token);
        }
    }
}
