/*
 * Proxy executer that passes false as the read-only flag to the shared base, so its requests leave
 * that flag unset.
 */
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data.SqlProxy;

public sealed class SqlProxyWriteExecuter : SqlProxyExecuterBase
{
    public SqlProxyWriteExecuter(ISqlProxyExecutorOptions proxyOptions, ISqlProxyClient sqlProxyClient,
        ISqlContextAccessor contextAccessor, IDbCommandExecuter dbCommandExecuter) : base(proxyOptions, sqlProxyClient,
        contextAccessor, dbCommandExecuter, false)
    {
    }
}
