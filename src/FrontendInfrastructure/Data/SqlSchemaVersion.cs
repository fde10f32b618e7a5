using System;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data
{
    /// <summary>
    /// Reads the connected database's schema version from sql_schema_version (the highest row; none
    /// when the table is empty) and names the version this client is built for.
    /// </summary>
    public class SqlSchemaVersion : ISqlSchemaVersion
    {
        /// <summary>
        /// The schema version of database/schema.sql, which this client's SQL is written for.
        /// </summary>
        public const int RequiredVersion = 1;

        private const string Query = "SELECT max(version) FROM sql_schema_version";

        private readonly ISqlExecuter sqlExecuter;

        public SqlSchemaVersion(ISqlExecuter sqlExecuter)
        {
            this.sqlExecuter = sqlExecuter;
        }

        public int? GetConnectedSqlSchemaVersion()
            => ToVersion(sqlExecuter.ExecuteScalar(Query, new ParamDictionary()));

        public async Task<int?> GetConnectedSqlSchemaVersionAsync(CancellationToken cancellationToken = default)
            => ToVersion(await sqlExecuter.ExecuteScalarAsync(Query, new ParamDictionary(), cancellationToken));

        public int GetRequiredSqlSchemaVersion() => RequiredVersion;

        private static int? ToVersion(object value)
            => value == null || value is DBNull ? null : Convert.ToInt32(value);
    }
}
