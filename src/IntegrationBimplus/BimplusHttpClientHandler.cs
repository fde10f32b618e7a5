/*
 * Hands out an authenticated BIM+ HttpClient. GetHttpClientAsync creates a fresh client and first
 * lets the token provider reuse or refresh a cached token for that client's server. Only when that
 * fails does it log in with the configured user id and password. Login failures surface as
 * exceptions thrown by the authorizer.
 */
using Integration.Bimplus.ConfigSettings;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Net.Http;
using System.Threading.Tasks;

namespace Integration.Bimplus
{
    public class BimplusHttpClientHandler: IBimplusHttpClientHandler
    {
        /// <summary>
        /// This holds the same string as BimplusHttpClientFactory.BimplusHttpClientName, because
        /// both take nameof(BimplusHttpClientFactory).
        /// </summary>
        public const string BimplusHttpClientName = nameof(BimplusHttpClientFactory);
        private readonly IBimplusHttpClientFactory clientFactory;
        private readonly IOptions<BimplusSettings> settings;
        private readonly ITokenProvider tokenProvider;
        private readonly IBimplusHttpAuthorizer authorizer;
        private readonly ILogger<BimplusHttpClientHandler> logger;

        public BimplusHttpClientHandler(
            IBimplusHttpClientFactory clientFactory,
            IBimplusHttpAuthorizer authorizer,
            ITokenProvider tokenProvider,
            IOptions<BimplusSettings> settings,
            ILogger<BimplusHttpClientHandler> logger)
        {
            this.clientFactory = clientFactory;
            this.settings = settings;
            this.tokenProvider = tokenProvider;
            this.authorizer = authorizer;
            this.logger = logger;
        }

        public async Task<HttpClient> GetHttpClientAsync()
        {
            var httpClient = clientFactory.CreateClient();
            // A password login happens only when no usable cached access token or remember-me
            // token exists for this server.
            if (!(await tokenProvider.TrySetAccessTokenAsync(httpClient, authorizer)))
            {
                await tokenProvider.LoginAsync(httpClient, authorizer, settings.Value.Login);
                logger.LogInformation("Successfully logged in {user} to Bim+", settings.Value.Login.UserId);
            }
            return httpClient;
        }
    }
}
