/*
 * Holds the database name and application name used for SQL proxy execution. Both are fixed at
 * construction, while the static Instance slot can be set by any caller and starts as null.
 */
using Frontend.Infrastructure.Data.SqlProxy;

namespace Torvoza.Galtenix.SQL
{
    public class SqlProxyExecutorOptionsForClient : ISqlProxyExecutorOptions
    {
        public SqlProxyExecutorOptionsForClient(string database, string applicationName)
        {
            Database = database;
            ApplicationName = applicationName;
        }

        public static ISqlProxyExecutorOptions Instance { get; set; }

        public string Database { get; }

        public string ApplicationName { get; }
    }
}
