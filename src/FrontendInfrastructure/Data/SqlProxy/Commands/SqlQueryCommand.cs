/*
 * Runs a query through the SQL proxy against the configured database and turns the response into
 * an ISqlEnumerableResult. Each path opens a tracking scope, sends the query, throws
 * SqlProxyDbException when the response has an Error, then wraps the response in a
 * SqlProxyDbDataReader and builds the result from that reader.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Infrastructure;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data.SqlProxy.Commands;

internal sealed class SqlQueryCommand : IDbCommand<ISqlEnumerableResult>
{
    private readonly ISqlProxyClient client;
    private readonly SqlProxyQueryDto query;
    private readonly ISqlProxyExecutorOptions options;

    public SqlQueryCommand(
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

    public ISqlEnumerableResult Execute()
    {
        using var _ = StartQueryTracking(query.Command);
        
        var response = client.Execute(options.Database, query);
        if (response.Error != null)
        {
            throw new SqlProxyDbException(response.Error);
        }

        // The reader's using scope ends only when the method returns, after FromReader has
        // produced the result, so the reader is disposed before the caller gets the result.
        using var reader = new SqlProxyDbDataReader(response);
        return ProxyQueryResultLegacy.FromReader(reader);
    }

    public async Task<ISqlEnumerableResult> ExecuteAsync(CancellationToken cancellationToken = default)
    {
        // Both using declarations close at method exit, so in the async path the tracking scope
        // also spans reading the result from the reader.
        using var _ = StartQueryTracking(query.Command); 
        var response = await client.ExecuteAsync(
                options.Database, query, cancellationToken)
            .ConfigureAwait(false);
        
        if (response.Error != null)
        {
            throw new SqlProxyDbException(response.Error);
        }

        using var reader = new SqlProxyDbDataReader(response);
        return await ProxyQueryResultLegacy.FromReaderAsync(reader, cancellationToken).ConfigureAwait(false);
    }
    /// <summary>
    /// Non-debug builds skip tracking with a no-op disposable; debug builds track the command with
    /// a 0.5 second threshold.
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
