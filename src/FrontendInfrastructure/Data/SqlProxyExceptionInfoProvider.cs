using Frontend.Infrastructure.Data.SqlProxy;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data;

/// <summary>
/// Wraps a proxy error so it is categorised like a direct PostgreSQL error.
/// </summary>
internal class SqlProxyExceptionInfoProvider(SqlProxyDbException proxyEx) : ISqlExceptionInfoProvider
{
    public string Message => proxyEx.Message;

    public string BaseMessage => proxyEx.BaseMessage;

    public string Detail => proxyEx.Detail;

    public string Code => proxyEx.SqlState;

    public bool IsTransient => proxyEx.IsTransient;

    /// <summary>
    /// Uses the proxy's full message rather than the exception's own formatting.
    /// </summary>
    public override string ToString() => proxyEx.FullMessage;
}
