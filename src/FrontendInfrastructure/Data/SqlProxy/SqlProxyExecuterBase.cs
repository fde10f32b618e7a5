/*
 * Shared base for the proxy-backed SQL executers: it wires a proxy command factory, flagged
 * read-only or not by the subclass, and a single-transaction manager whose begin, commit and
 * rollback commands also go through the proxy client. Server version information is fetched from
 * the proxy for the configured database and then kept in a static cache value, so later calls
 * return it without a request.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Infrastructure.Caching;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data.SqlProxy;

public abstract class SqlProxyExecuterBase : SqlExecuterBase
{
    /// <summary>
    /// Static in the base class, so the cached server info is shared by every instance of both
    /// subclasses, whichever database their options name.
    /// </summary>
    private static readonly CacheValue<ISqlServerInfo> CachedServerInfo =
        Cache.Instance.GetOrCreateValue<ISqlServerInfo>("SqlProxyReadExecuter", CacheValuePreservation.Preserve);

    private readonly ISqlProxyExecutorOptions proxyOptions;
    private readonly ISqlProxyClient sqlProxyClient;

    private protected SqlProxyExecuterBase(ISqlProxyExecutorOptions proxyOptions, ISqlProxyClient sqlProxyClient,
        ISqlContextAccessor contextAccessor, IDbCommandExecuter dbCommandExecuter, bool isReadOnly)
        : base(dbCommandExecuter, new SqlProxyCommandFactory(proxyOptions, sqlProxyClient, contextAccessor, isReadOnly),
            new DbSingleTransactionManager(new SqlProxyTransactionCommandFactory(proxyOptions, sqlProxyClient), dbCommandExecuter))
    {
        this.proxyOptions = proxyOptions;
        this.sqlProxyClient = sqlProxyClient;
    }

    public override ISqlServerInfo GetServerInfo()
    {
        if (CachedServerInfo.HasValue)
        {
            return CachedServerInfo.Value!;
        }

        var serverInfo = this.sqlProxyClient.GetServerInfo(this.proxyOptions.Database);
        // new Version throws on a version string it cannot parse, and in that case nothing is
        // cached and the next call fetches again.
        CachedServerInfo.Value = new SqlServerInfo { ServerVersion = new Version(serverInfo.Version) };
        return CachedServerInfo.Value;
    }

    public override async Task<ISqlServerInfo> GetServerInfoAsync(CancellationToken cancellationToken = default)
    {
        if (CachedServerInfo.HasValue)
        {
            return CachedServerInfo.Value!;
        }

        var serverInfo = await this.sqlProxyClient.GetServerInfoAsync(this.proxyOptions.Database, cancellationToken);
        CachedServerInfo.Value = new SqlServerInfo { ServerVersion = new Version(serverInfo.Version) };
        return CachedServerInfo.Value;
    }

    private sealed class SqlServerInfo : ISqlServerInfo
    {
        public Version ServerVersion { get; set; }
    }
}
