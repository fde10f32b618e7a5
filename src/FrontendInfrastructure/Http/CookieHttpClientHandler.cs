/*
 * An HttpClientHandler with its own CookieContainer, so cookies set by responses are stored and
 * sent on later requests through the same handler.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Http
{
    public class CookieHttpClientHandler : HttpClientHandler
    {
        public CookieHttpClientHandler()
        {
            this.CookieContainer = new CookieContainer();
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            return base.SendAsync(request, cancellationToken);
        }
    }
}
