/*
 * Builds HttpClient instances for BIM+ from the named IHttpClientFactory registration. Each
 * client's BaseAddress is set to the configured server, so relative paths such as "/v2/authorize"
 * resolve against it.
 */
using System;
using System.Net.Http;
using Integration.Bimplus.ConfigSettings;
using Microsoft.Extensions.Options;

namespace Integration.Bimplus
{
    public class BimplusHttpClientFactory: IBimplusHttpClientFactory
    {
        /// <summary>
        /// This is the name used to look up the named client configuration.
        /// </summary>
        public const string BimplusHttpClientName = nameof(BimplusHttpClientFactory);
        private readonly IHttpClientFactory clientFactory;
        private readonly IOptions<BimplusSettings> settings;

        public BimplusHttpClientFactory(IHttpClientFactory clientFactory,
            IOptions<BimplusSettings> settings)
        {
            this.clientFactory = clientFactory;
            this.settings = settings;
        }

        public HttpClient CreateClient()
        {
            // Dispose should not be called after client is used
            var httpClient = clientFactory.CreateClient(BimplusHttpClientName);
            // With UriKind.Absolute, the Uri constructor throws if the configured server is not an
            // absolute URI.
            httpClient.BaseAddress = new Uri(settings.Value.Configuration.Server,
                UriKind.Absolute);
            return httpClient;
        }
    }
}
