/*
 * Delegating handler that sets an Authorization bearer header from ITokenHandler on every request
 * before passing it to the inner handler.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using IdentityModel.Client;

using Frontend.Infrastructure.Identity;

namespace Frontend.Infrastructure.Oidc
{
    public class TokenHttpMessageHandler : DelegatingHandler
    {
        private readonly ITokenHandler tokenHandler;

        public TokenHttpMessageHandler(ITokenHandler tokenHandler)
        {
            this.tokenHandler = tokenHandler;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Fetched for every request, so an expired password token is renewed before the send.
            var token = await tokenHandler.GetAsync(cancellationToken);
            request.SetBearerToken(token);
            return await base.SendAsync(request, cancellationToken);
        }
    }
}
