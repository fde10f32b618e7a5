namespace Frontend.Infrastructure.Data.SqlProxy;

/// <summary>
/// The database and the application name the proxy executers send with each call.
/// </summary>
public interface ISqlProxyExecutorOptions
{
    string Database { get; }

    string ApplicationName { get; }
}
