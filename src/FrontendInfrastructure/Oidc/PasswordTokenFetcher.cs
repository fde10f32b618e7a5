/*
 * Gets an access token for the signed-in user and the current project. It first reads the OIDC
 * discovery document at the configured address. It then posts a token request carrying the grant
 * type and client credentials from OidcOptions, plus extra fields for user name, password hash,
 * database, project id and UI language. Both responses are checked, and any error becomes a
 * PasswordTokenException. The expiry is computed in UTC from the injected clock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Domain.Services;

using Frontend.Infrastructure.Options;

using IdentityModel.Client;

using Infrastructure.Helpers;
using Infrastructure.StaticProxies;

using Microsoft.Extensions.Options;

using Frontend.Infrastructure.Identity;

namespace Frontend.Infrastructure.Oidc
{
    internal class PasswordTokenFetcher : IPasswordTokenFetcher
    {
        internal const string HttpClientName = nameof(PasswordTokenFetcher);
        private readonly IUserCredentials user;
        private readonly IProjectService projectService;

        private readonly IOptions<OidcOptions> optionsAccessor;
        private readonly IHttpClientFactory clientFactory;
        private readonly IDateTimeProxy dateTimeProxy;

        public PasswordTokenFetcher(IUserCredentials user, IProjectService projectService, IOptions<OidcOptions> optionsAccessor, IHttpClientFactory clientFactory, IDateTimeProxy dateTimeProxy)
        {
            this.user = user;
            this.projectService = projectService;
            this.optionsAccessor = optionsAccessor;
            this.clientFactory = clientFactory;
            this.dateTimeProxy = dateTimeProxy;
        }

        public async Task<ExpiringToken> FetchAsync(CancellationToken cancellationToken = default)
        {
            var options = this.optionsAccessor.Value;

            // Fails before any network call when the options are not configured.
            if (!options.Configured)
            {
                throw new InvalidOperationException("OidcOptions not configured");
            }

            var client = this.clientFactory.CreateClient(HttpClientName);

            // The token endpoint address comes from this discovery document, not from the options.
            var discoveryResponse = await client.GetDiscoveryDocumentAsync(options.Address.ToString(), cancellationToken);

            ValidateDiscoveryResponse(discoveryResponse, options);

            var project = this.projectService.GetCurrentProject();
            // The language is derived from the current UI culture of the calling thread.
            var language = SupportedLanguages.GetLanguageForOidc(CultureInfo.CurrentUICulture);
            // Sent as additional form fields of the token request, using the short keys defined in
            // RequestConstants.
            var parameters = new Dictionary<string, string>
            {
                { "scope", options.Scope },
                { "username", this.user.UserName },
                { RequestConstants.PasswordHash, this.user.PasswordHash },
                { RequestConstants.Database, project.DatabaseName },
                { RequestConstants.ProjectId, project.Id },
                { RequestConstants.Language, language }
            };

            var request = new TokenRequest
            {
                Address = discoveryResponse.TokenEndpoint,
                GrantType = options.GrantType,
                ClientId = options.ClientId,
                ClientSecret = options.ClientSecret,
                Parameters = new Parameters(parameters)
            };

            var tokenResponse = await client.RequestTokenAsync(request, cancellationToken);

            ValidateTokenResponse(tokenResponse, discoveryResponse.TokenEndpoint);

            // Expiry is counted from when the response is processed; for example, ExpiresIn 3600
            // at 10:00 UTC gives 11:00 UTC, which TokenHandler compares against the same clock.
            var expiresAt = this.dateTimeProxy.UtcNow + TimeSpan.FromSeconds(tokenResponse.ExpiresIn);

            return new ExpiringToken(tokenResponse.AccessToken, expiresAt);
        }

        /// <summary>
        /// Returns when discovery succeeded. Otherwise it copies the HTTP status onto an
        /// HttpRequestException's Data under "HttpStatusCode", so callers can inspect it, and
        /// throws with the failure as the inner exception.
        /// </summary>
        private static void ValidateDiscoveryResponse(DiscoveryDocumentResponse discoveryResponse, OidcOptions options)
        {
            if (!discoveryResponse.IsError)
            {
                return;
            }

            // The status is attached only when both a request exception and an HTTP response
            // exist.
            if (discoveryResponse.Exception is HttpRequestException exception && discoveryResponse.HttpResponse != null)
            {
                exception.Data["HttpStatusCode"] = discoveryResponse.HttpResponse.StatusCode;
            }

            throw new PasswordTokenException($"Error getting discovery document from {options.Address}", discoveryResponse.Exception);
        }

        private static void ValidateTokenResponse(TokenResponse tokenResponse, string tokenEndpoint)
        {
            if (!tokenResponse.IsError)
            {
                return;
            }

            // Message example: error type Protocol and error invalid_grant give "Failed getting
            // token from <endpoint> (Protocol/invalid_grant).", followed by the description when
            // one is present.
            var builder = new StringBuilder();
            builder.Append($"Failed getting token from {tokenEndpoint} ({tokenResponse.ErrorType}/{tokenResponse.Error}).");

            if (!string.IsNullOrEmpty(tokenResponse.ErrorDescription))
            {
                builder.Append(' ').Append(tokenResponse.ErrorDescription);
            }

            if (tokenResponse.Exception is HttpRequestException exception && tokenResponse.HttpResponse != null)
            {
                exception.Data["HttpStatusCode"] = tokenResponse.HttpResponse.StatusCode;
            }

            throw new PasswordTokenException(builder.ToString(), tokenResponse.Exception);
        }

        private static class RequestConstants
        {
            internal const string PasswordHash = "password-hash";
            internal const string Database = "db";
            internal const string ProjectId = "pr";
            internal const string Language = "ln";
        }
    }
}
