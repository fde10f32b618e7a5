/*
 * Asynchronously obtains an access token along with its lifetime.
 */
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Oidc
{
    internal interface ITokenFetcher
    {
        Task<TokenResult> FetchAsync();
    }
}
