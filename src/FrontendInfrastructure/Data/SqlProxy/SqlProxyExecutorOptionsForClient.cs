/*
 * Holds the database and application name sent with every proxy call, plus a settable static
 * Instance for code that reads the options globally.
 */
namespace Frontend.Infrastructure.Data.SqlProxy;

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
