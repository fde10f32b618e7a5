/*
 * Hands out HttpClient instances that all share one cookie-keeping handler, and sets the base
 * address and timeout of the client named SqlProxyClient from the proxy options.
 */
using System;
using System.Net.Http;

using Frontend.Infrastructure.Options;

using Microsoft.Extensions.Options;

namespace Frontend.Infrastructure.Http
{
    public class CookieHttpClientFactory : IHttpClientFactory
    {
        private readonly CookieHttpClientHandler handler;
        private readonly IOptions<SqlProxyServerOptions> proxyOptions;

        public CookieHttpClientFactory(CookieHttpClientHandler handler, IOptions<SqlProxyServerOptions> proxyOptions)
        {
            this.handler = handler ?? throw new ArgumentNullException(nameof(handler));
            this.proxyOptions = proxyOptions ?? throw new ArgumentNullException(nameof(proxyOptions));
        }

        public HttpClient CreateClient(string name)
        {
            // Passing false keeps the shared handler, and its cookies, alive when any one client
            // is disposed.
            var httpClient = new HttpClient(this.handler, false);

            if (name == "SqlProxyClient")
            {
                var options = this.proxyOptions.Value;
                // With no configured timeout the client waits 600 seconds, which is ten minutes;
                // GetUri may give null, leaving no base address.
                httpClient.Timeout = options.Timeout ?? TimeSpan.FromSeconds(600);
                httpClient.BaseAddress = options.GetUri();
            }

            return httpClient;
        }
    }
}
