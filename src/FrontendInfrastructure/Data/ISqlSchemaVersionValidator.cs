using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Data
{
    /// <summary>
    /// Checks at login that the database schema is at least the version this client needs.
    /// </summary>
    public interface ISqlSchemaVersionValidator
    {
        bool IsValidVersion();

        Task<bool> IsValidVersionAsync(CancellationToken cancellationToken = default);

        void ThrowIfInvalidVersion();

        Task ThrowIfInvalidVersionAsync(CancellationToken cancellationToken = default);
    }
}
