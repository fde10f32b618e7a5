/*
 * Supplies a token from a login source, with InUse telling whether one is available.
 */
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Oidc
{
    internal interface ILoginTokenFetcher
    {
        bool InUse { get; }

        Task<TokenResult> FetchAsync();
    }
}
