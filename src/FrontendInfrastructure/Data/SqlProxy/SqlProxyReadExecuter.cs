/*
 * Proxy executer that passes true as the read-only flag to the shared base, so the requests it
 * builds are marked read-only.
 */
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data.SqlProxy;

public sealed class SqlProxyReadExecuter : SqlProxyExecuterBase
{
    public SqlProxyReadExecuter(ISqlProxyExecutorOptions proxyOptions, ISqlProxyClient sqlProxyClient,
        ISqlContextAccessor contextAccessor,
        IDbCommandExecuter dbCommandExecuter) : base(proxyOptions, sqlProxyClient, contextAccessor, dbCommandExecuter,
        true)
    {
    }
}
