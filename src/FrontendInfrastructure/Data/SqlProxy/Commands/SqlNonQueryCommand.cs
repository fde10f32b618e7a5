/*
 * Runs a statement through the SQL proxy against the configured database when only success
 * matters, not rows. Both paths open a tracking scope, send the query, and throw
 * SqlProxyDbException if the response has an Error; otherwise they return true.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Infrastructure;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data.SqlProxy.Commands;

internal sealed class SqlNonQueryCommand : IDbCommand<bool>
{
    private readonly ISqlProxyClient client;
    private readonly SqlProxyQueryDto query;
    private readonly ISqlProxyExecutorOptions options;

    public SqlNonQueryCommand(
        [DisallowNull] SqlProxyQueryDto query, 
        [AllowNull] ISqlTransaction transaction,
        [DisallowNull] ISqlProxyClient client, 
        [DisallowNull] ISqlProxyExecutorOptions options)
    {
        this.query = query;
        Transaction = transaction;
        this.client = client;
        this.options = options;
    }

    public ISqlTransaction Transaction { get; }

    public bool Execute()
    {
        // The using declaration keeps the tracking scope open until the method ends, so the
        // tracked span covers the proxy call and the error check.
        using var _ = StartQueryTracking(query.Command);
        
        // Any rows or affected-row count in the response are discarded; only Error is examined.
        var response = client.Execute(options.Database, query);
        if (response.Error != null)
        {
            throw new SqlProxyDbException(response.Error);
        }

        return true;
    }

    public async Task<bool> ExecuteAsync(CancellationToken cancellationToken = default)
    {
        using var _ = StartQueryTracking(query.Command);
        
        var response = await client.ExecuteAsync(
                options.Database, query, cancellationToken)
            .ConfigureAwait(false);
        
        if (response.Error != null)
        {
            throw new SqlProxyDbException(response.Error);
        }

        return true;
    }
    /// <summary>
    /// Non-debug builds get a no-op disposable so callers can always wrap the call in using; debug
    /// builds start a tracker for the command text with a 0.5 second threshold.
    /// </summary>
    private static IDisposable StartQueryTracking(string command)
    {
        if (!GaltenixInfo.DebugBuild())
        {
            return new NoopDisposable();
        }
        return SqlQueryTracker.BeginTrack<SqlProxyReadExecuter>(
            command: command, 
            queryThreshold: TimeSpan.FromSeconds(0.5));  
    }
}
