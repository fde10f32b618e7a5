/*
 * Declares one asynchronous fetch that yields a TokenResult.
 */
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Identity
{
    internal interface ITokenFetcher
    {
        Task<TokenResult> FetchAsync();
    }
}
