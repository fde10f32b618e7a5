/*
 * Hands out the named HttpClient from IHttpClientFactory. When that named registration left
 * BaseAddress unset, it points the client at the configured Server as an absolute URI.
 */
using Integration.Bimplus.ConfigSettings;
using Microsoft.Extensions.Options;
using System;
using System.Net.Http;

namespace Integration.Bimplus.Http
{
    public class BimplusHttpClientFactory : IBimplusHttpClientFactory
    {
        public const string BimplusHttpClientName = "BimplusHttpClientFactory";

        private readonly IHttpClientFactory clientFactory;
        private readonly IOptions<BimplusConfiguration> settings;

        public BimplusHttpClientFactory(IHttpClientFactory clientFactory, IOptions<BimplusConfiguration> settings)
        {
            this.clientFactory = clientFactory;
            this.settings = settings;
        }

        public HttpClient CreateClient()
        {
            var client = clientFactory.CreateClient(BimplusHttpClientName);
            // A BaseAddress already set by the named client registration takes precedence over the
            // setting. A relative or malformed Server string makes the Uri constructor throw.
            if (client.BaseAddress == null)
            {
                client.BaseAddress = new Uri(settings.Value.Server, UriKind.Absolute);
            }
            return client;
        }
    }
}
