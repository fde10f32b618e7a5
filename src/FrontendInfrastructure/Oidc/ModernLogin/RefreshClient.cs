/*
 * Exchanges a refresh token for a new SlidingToken at the configured token endpoint. It sorts
 * failures into recoverable and unrecoverable exceptions, which RefreshService turns into
 * statuses.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using IdentityModel;
using IdentityModel.Client;

using Infrastructure;

namespace Frontend.Infrastructure.Oidc.ModernLogin
{
    internal class RefreshClient
    {
        internal const string HttpClientName = nameof(RefreshClient);

        private readonly IHttpClientFactory httpClientFactory;
        private readonly ModernLoginOptions loginOptions;

        public RefreshClient(IHttpClientFactory httpClientFactory, ModernLoginOptions loginOptions)
        {
            this.httpClientFactory = httpClientFactory;
            this.loginOptions = loginOptions;
        }

        internal async Task<SlidingToken> GetRefreshedTokenAsync(string refreshToken)
        {
            // Created on each call under HttpClientName; the handlers and settings it gets depend
            // on the registered factory.
            var httpClient = this.httpClientFactory.CreateClient(HttpClientName);

            var options = new RefreshTokenRequest
            {
                Address = this.loginOptions.TokenEndpoint,
                ClientId = "YOUR_CLIENT_ID",
                ClientSecret = "YOUR_CLIENT_SECRET",
                Scope = "offline_access dr-std",
                RefreshToken = refreshToken
            };

            var response = await httpClient.RequestRefreshTokenAsync(options).ConfigureAwait(false);
            
            if (response.IsError)
            {
                // An Exception error type means no protocol answer arrived, so a later retry may
                // succeed.
                if (response.ErrorType == ResponseErrorType.Exception)
                {
                    GaltenixLogger.LogError<RefreshClient>("Unexpected exception during refresh: {0}. This is a recoverable state, and will retry", response.Exception?.Message);
                    throw new RecoverableRefreshException(response.Exception);
                }
                
                // Any other error, such as an HTTP or protocol error returned by the endpoint, is
                // treated as a refused refresh token.
                GaltenixLogger.LogError<RefreshClient>("Token refresh failed: {0} - {1}. This is a non-recoverable state, cannot continue without prompting user for re-authenticate", response.Error, response.ErrorDescription);
                throw new UnrecoverableRefreshException();
            }

            // ExpiresIn is in seconds and SlidingToken counts it from now, so a value of 3600
            // gives an expiry one hour after this line runs.
            return new SlidingToken(response.AccessToken, TimeSpan.FromSeconds(response.ExpiresIn), response.RefreshToken);
        }
    }
}
