/*
 * Returns the token stored by LoginTokenFetcherForClient, rejecting it when it has expired.
 */
using System.Threading.Tasks;

using Frontend.Infrastructure.Oidc.Exceptions;

namespace Frontend.Infrastructure.Oidc
{
    internal class LoginTokenFetcher : ILoginTokenFetcher
    {
        public bool InUse => LoginTokenFetcherForClient.Instance != null;

        public async Task<TokenResult> FetchAsync()
        {
            var result = await Task.FromResult(LoginTokenFetcherForClient.Instance);
            // Zero or negative lifetimes count as expired. Duration makes the reported span
            // positive, so -90 seconds prints as 00.00:01:30.
            if (result.ExpiresIn <= System.TimeSpan.Zero)
            {
                throw new TokenExpiredException($"The authentication token is expired. Time since expiration is {result.ExpiresIn.Duration():dd\\.hh\\:mm\\:ss}.");
            }

            return result;
        }
    }
}
