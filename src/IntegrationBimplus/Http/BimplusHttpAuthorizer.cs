/*
 * Logs a user into Bimplus, renews the session with a remember-me token, and revokes it, keeping
 * the credentials in the passed HttpClient's default Authorization header. AuthorizeAsync and
 * ReauthorizeAsync both send a DTO through BimplusHttpMethods and turn a non-success status into a
 * BimplusException. They also convert relative expiry seconds into absolute UTC times using the
 * injected clock. The caller must keep the returned BimplusConnectionInfo, since ReauthorizeAsync
 * needs its client id and reconnect token. IsAuthorizated and RevokeAsync read the header that
 * these methods set on the client.
 */
using Infrastructure.StaticProxies;
using Integration.Bimplus.ConfigSettings;
using Integration.Bimplus.Http.Dtos;
using Microsoft.Extensions.Options;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Integration.Bimplus.Http
{
    internal class BimplusHttpAuthorizer : IBimplusHttpAuthorizer
    {
        private readonly IOptions<BimplusConfiguration> settings;
        private readonly IDateTimeProxy dateTimeProxy;

        public BimplusHttpAuthorizer(IOptions<BimplusConfiguration> settings, IDateTimeProxy dateTimeProxy)
        {
            this.settings = settings;
            this.dateTimeProxy = dateTimeProxy;
        }

        /// <summary>
        /// RememberMe is sent as true so the response carries a reconnect token that
        /// ReauthorizeAsync can use later.
        /// </summary>
        public async Task<BimplusConnectionInfo> AuthorizeAsync(HttpClient httpClient, string userId, string password)
        {
            var request = new AuthorizeRequestDto
            {
                UserId = userId,
                Password = password,
                ApplicationId = settings.Value.ApplicationId,
                RememberMe = true,
            };

            var response = await BimplusHttpMethods.AuthorizeAsync(httpClient, request);
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }

            var responeContent = await response.Content.ReadAsAsync<RememberAuthorizeResponseDto>();

            // The clock is read once, after the response, so both expiry times share the same
            // base. For example, ExpiresIn 3600 read at 10:00:00 UTC gives TokenExpiresUtc
            // 11:00:00 UTC.
            var utcNow = dateTimeProxy.UtcNow;
            // Server is taken from the client's BaseAddress, so the client must already have one,
            // as BimplusHttpClientFactory provides.
            var connectionInfo = new BimplusConnectionInfo
            {
                Server = httpClient.BaseAddress.ToString(),
                UserId = userId,
                TokenType = responeContent.TokenType,
                Token = responeContent.AccessToken,
                TokenExpiresUtc = utcNow.AddSeconds(responeContent.ExpiresIn),
                ClientId = responeContent.ClientId,
                ReconnectToken = responeContent.RememberMeToken,
                ReconnectTokenExpiresUtc = utcNow.AddSeconds(responeContent.RememberMeExpiresIn)
            };
            // The header is set before returning so every later request on this same client
            // carries the new token.
            SetAuthorizationHeader(httpClient, connectionInfo);
            return connectionInfo;
        }

        public async Task<BimplusConnectionInfo> ReauthorizeAsync(HttpClient httpClient, BimplusRememberMe connectionInfo)
        {
            // The expiry check runs before any network call. Because the comparison is a strict
            // greater-than, a token read exactly at its expiry time still passes.
            if (dateTimeProxy.UtcNow > connectionInfo.ReconnectTokenExpiresUtc)
            {
                throw new BimplusTokenExpiredException();
            }
            var request = new ReauthorizeRequestDto
            {
                ApplicationId = settings.Value.ApplicationId,
                ClientId = connectionInfo.ClientId,
                RememberMe = true,
                RememberMeToken = connectionInfo.ReconnectToken
            };

            var response = await BimplusHttpMethods.ReauthorizeAsync(httpClient, request);
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }

            // Only the access token fields come from this response. The reconnect token and its
            // expiry are copied unchanged from the input, so repeated reauthorizations never
            // extend the reconnect window.
            var reponeContent = await response.Content.ReadAsAsync<AuthorizeResponseDto>();

            var utcNow = dateTimeProxy.UtcNow;
            var newConnectionInfo = new BimplusConnectionInfo
            {
                Server = connectionInfo.Server,
                UserId = connectionInfo.UserId,
                TokenType = reponeContent.TokenType,
                Token = reponeContent.AccessToken,
                TokenExpiresUtc = utcNow.AddSeconds(reponeContent.ExpiresIn),
                ClientId = reponeContent.ClientId,
                ReconnectToken = connectionInfo.ReconnectToken,
                ReconnectTokenExpiresUtc = connectionInfo.ReconnectTokenExpiresUtc
            };
            SetAuthorizationHeader(httpClient, newConnectionInfo);
            return newConnectionInfo;
        }

        /// <summary>
        /// Returns false without a network call when the client has no complete header. Otherwise
        /// the header is cleared whether or not the revoke request succeeded, and the HTTP outcome
        /// is returned.
        /// </summary>
        public async Task<bool> RevokeAsync(HttpClient httpClient)
        {
            if (IsAuthorizated(httpClient))
            {
                var response = await BimplusHttpMethods.RevokeAsync(httpClient);

                httpClient.DefaultRequestHeaders.Authorization = null;
                return response.IsSuccessStatusCode;
            }
            return false;
        }

        public void SetAuthorizationHeader(HttpClient httpClient, BimplusConnectionInfo connectionInfo)
        {
            httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(connectionInfo.TokenType, connectionInfo.Token);
        }

        /// <summary>
        /// Both the scheme and the token parameter must be present; a header with only a scheme
        /// counts as not authorized.
        /// </summary>
        public bool IsAuthorizated(HttpClient httpClient)
        {
            var auth = httpClient.DefaultRequestHeaders.Authorization;

            return auth?.Scheme != null && auth?.Parameter != null;
        }
    }
}
