/*
 * Obtains an access token from an OpenID Connect server using the current user's credentials and
 * project. FetchAsync reads the configured options and creates the named HTTP client. It then
 * downloads the discovery document to find the token endpoint. Finally it posts a token request
 * with extra parameters for the password hash, database, project and UI language. Every failure
 * along the way surfaces as InvalidOperationException.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using Domain.Services;

using Frontend.Infrastructure.Options;

using Microsoft.Extensions.Options;

using IdentityModel.Client;

using Infrastructure.Helpers;


using Frontend.Infrastructure.Identity;

namespace Frontend.Infrastructure.Oidc
{
    internal class TokenFetcher : ITokenFetcher
    {
        private readonly IUserCredentials user;
        private readonly IProjectService projectService;

        private readonly IOptions<OidcOptions> optionsAccessor;
        private readonly IHttpClientFactory clientFactory;

        public TokenFetcher(
            IUserCredentials user,
            IProjectService projectService,
            IOptions<OidcOptions> optionsAccessor,
            IHttpClientFactory clientFactory)
        {
            this.user = user;
            this.projectService = projectService;
            this.optionsAccessor = optionsAccessor;
            this.clientFactory = clientFactory;
        }

        public async Task<TokenResult> FetchAsync()
        {
            var options = this.optionsAccessor.Value;

            // Fails before any network call when the options were never set up.
            if (!options.Configured)
            {
                throw new InvalidOperationException("OidcOptions not configured");
            }

            // The client is looked up by HttpClientName, so any handler configuration must be
            // registered under that same name.
            var client = this.clientFactory.CreateClient(HttpClientName);

            var discoveryDocument = await client.GetDiscoveryDocumentAsync(options.Address.ToString());

            if (discoveryDocument.IsError)
            {
                throw new InvalidOperationException($"Error getting discovery document from {options.Address}");
            }

            var project = this.projectService.GetCurrentProject();
            // Maps the current UI culture to the language code sent with the request.
            var language = SupportedLanguages.GetLanguageForOidc(System.Globalization.CultureInfo.CurrentUICulture);

            // The request carries the client credentials from options plus scope, username,
            // password hash, database name, project id and language. The last four use the short
            // keys in RequestConstants.
            var tokenRequest = new TokenRequest()
            {
                Address = discoveryDocument.TokenEndpoint,
                GrantType = options.GrantType,
                ClientId = options.ClientId,
                ClientSecret = options.ClientSecret,
                Parameters =
                {
                    { "scope", options.Scope },
                    { "username", this.user.UserName },
                    { RequestConstants.PasswordHash, this.user.PasswordHash },
                    { RequestConstants.Database, project.DatabaseName },
                    { RequestConstants.ProjectId, project.Id },
                    { RequestConstants.Language, language },
                }
            };

            var tokenResponse = await client.RequestTokenAsync(tokenRequest);

            // Server errors are thrown with the error code and endpoint rather than returned.
            if (tokenResponse.IsError)
            {
                throw new InvalidOperationException($"Error '{tokenResponse.Error}' getting token from {discoveryDocument.TokenEndpoint}");
            }

            // ExpiresIn arrives in seconds; for example, 3600 becomes a one-hour TimeSpan.
            return new TokenResult(tokenResponse.AccessToken, TimeSpan.FromSeconds(tokenResponse.ExpiresIn));
        }

        internal const string HttpClientName = nameof(TokenFetcher);

        private static class RequestConstants
        {
            internal const string PasswordHash = "password-hash";
            internal const string Database = "db";
            internal const string ProjectId = "pr";
            internal const string Language = "ln";
        }
    }
}
