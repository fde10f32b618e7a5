/*
 * Declares an asynchronous token getter that returns a string and accepts an optional cancellation
 * token.
 */
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace Frontend.Infrastructure.Identity
{
    [PublicAPI]
    public interface ITokenHandler
    {
        Task<string> GetAsync(CancellationToken cancellationToken = default);
    }
}
