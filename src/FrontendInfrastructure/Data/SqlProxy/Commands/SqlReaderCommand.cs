using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data.SqlProxy.Commands;

/// <summary>
/// Runs a query through the proxy and hands its rows to the caller's reader callback.
/// </summary>
internal sealed class SqlReaderCommand : IDbCommand<bool>
{
    private readonly ISqlProxyClient client;
    private readonly SqlProxyQueryDto query;
    private readonly ISqlProxyExecutorOptions options;
    private readonly Action<DbDataReader> readAction;
    private readonly Func<DbDataReader, Task> readTask;

    public SqlReaderCommand(
        [DisallowNull] SqlProxyQueryDto query,
        [DisallowNull] Action<DbDataReader> readAction,
        [AllowNull] ISqlTransaction transaction,
        [DisallowNull] ISqlProxyClient client,
        [DisallowNull] ISqlProxyExecutorOptions options)
        : this(query, transaction, client, options)
    {
        this.readAction = readAction;
        readTask = reader =>
        {
            readAction(reader);
            return Task.CompletedTask;
        };
    }

    public SqlReaderCommand(
        [DisallowNull] SqlProxyQueryDto query,
        [DisallowNull] Func<DbDataReader, Task> readTask,
        [AllowNull] ISqlTransaction transaction,
        [DisallowNull] ISqlProxyClient client,
        [DisallowNull] ISqlProxyExecutorOptions options)
        : this(query, transaction, client, options)
    {
        this.readTask = readTask;
        readAction = reader => readTask(reader).GetAwaiter().GetResult();
    }

    private SqlReaderCommand(SqlProxyQueryDto query, ISqlTransaction transaction, ISqlProxyClient client, ISqlProxyExecutorOptions options)
    {
        this.query = query;
        Transaction = transaction;
        this.client = client;
        this.options = options;
    }

    public ISqlTransaction Transaction { get; }

    public bool Execute()
    {
        var response = client.Execute(options.Database, query);
        if (response.Error != null)
        {
            throw new SqlProxyDbException(response.Error);
        }

        using var reader = new SqlProxyDbDataReader(response);
        readAction(reader);
        return true;
    }

    public async Task<bool> ExecuteAsync(CancellationToken cancellationToken = default)
    {
        var response = await client.ExecuteAsync(options.Database, query, cancellationToken).ConfigureAwait(false);
        if (response.Error != null)
        {
            throw new SqlProxyDbException(response.Error);
        }

        using var reader = new SqlProxyDbDataReader(response);
        await readTask(reader).ConfigureAwait(false);
        return true;
    }
}
