using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Oidc
{
    /// <summary>
    /// Gets a token from the OIDC server for the user's name and password hash.
    /// </summary>
    internal interface IPasswordTokenFetcher
    {
        Task<ExpiringToken> FetchAsync(CancellationToken cancellationToken = default);
    }
}
