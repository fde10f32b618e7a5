using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Data
{
    /// <summary>
    /// The schema version of the connected database (null when it has none) and the version this
    /// client requires.
    /// </summary>
    public interface ISqlSchemaVersion
    {
        int? GetConnectedSqlSchemaVersion();

        Task<int?> GetConnectedSqlSchemaVersionAsync(CancellationToken cancellationToken = default);

        int GetRequiredSqlSchemaVersion();
    }
}
