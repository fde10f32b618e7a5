/*
 * Checks that the connected database's schema version is at least the version the application
 * requires. Each check reads the connected version, treats null as valid, and only then reads the
 * required version. The Is methods return a bool, while the Throw methods raise
 * InvalidSqlSchemaVersionException. Each method has a sync and an async form, and the only async
 * step is reading the connected version.
 */
using Frontend.Infrastructure.Data.Exceptions;
using Infrastructure.Data;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Data
{
    public class SqlSchemaVersionValidator : ISqlSchemaVersionValidator
    {
        private readonly ISqlSchemaVersion sqlSchemaVersion;

        public SqlSchemaVersionValidator(ISqlSchemaVersion sqlSchemaVersion)
        {
            this.sqlSchemaVersion = sqlSchemaVersion;
        }

        public bool IsValidVersion()
        {
            int? connected = sqlSchemaVersion.GetConnectedSqlSchemaVersion();
            // A null connected version passes the check without any comparison.
            if (connected == null)
            {
                return true;
            }

            int required = sqlSchemaVersion.GetRequiredSqlSchemaVersion();
            // Equal or newer passes: connected 12 with required 12 is valid, while 11 is not.
            return connected.Value >= required;
        }

        public async Task<bool> IsValidVersionAsync(CancellationToken cancellationToken = default)
        {
            int? connected = await sqlSchemaVersion.GetConnectedSqlSchemaVersionAsync(cancellationToken);
            if (connected == null)
            {
                return true;
            }

            int required = sqlSchemaVersion.GetRequiredSqlSchemaVersion();
            return connected.Value >= required;
        }

        public void ThrowIfInvalidVersion()
        {
            int? connected = sqlSchemaVersion.GetConnectedSqlSchemaVersion();
            if (connected == null)
            {
                return;
            }

            int required = sqlSchemaVersion.GetRequiredSqlSchemaVersion();
            if (connected.Value >= required)
            {
                return;
            }

            // Both values go into the exception, for example 11 and 12 in the case above.
            throw new InvalidSqlSchemaVersionException(connected.Value, required);
        }

        public async Task ThrowIfInvalidVersionAsync(CancellationToken cancellationToken = default)
        {
            int? connected = await sqlSchemaVersion.GetConnectedSqlSchemaVersionAsync(cancellationToken);
            if (connected == null)
            {
                return;
            }

            int required = sqlSchemaVersion.GetRequiredSqlSchemaVersion();
            if (connected.Value >= required)
            {
                return;
            }

            throw new InvalidSqlSchemaVersionException(connected.Value, required);
        }
    }
}
