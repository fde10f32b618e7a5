using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data.SqlProxy.Commands;

/// <summary>
/// Runs a command through the proxy and returns the one value it yields (DBNull when the proxy
/// says the value is null).
/// </summary>
internal sealed class SqlScalarCommand : IDbCommand<object>
{
    private readonly ISqlProxyClient client;
    private readonly SqlProxyQueryDto query;
    private readonly ISqlProxyExecutorOptions options;

    public SqlScalarCommand(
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

    public object Execute() => ToValue(client.Execute(options.Database, query));

    public async Task<object> ExecuteAsync(CancellationToken cancellationToken = default) =>
        ToValue(await client.ExecuteAsync(options.Database, query, cancellationToken).ConfigureAwait(false));

    private static object ToValue(SqlExecuteResultProxy response)
    {
        if (response.Error != null)
        {
            throw new SqlProxyDbException(response.Error);
        }

        return response.DbNull == true || response.Result == null ? DBNull.Value : response.Result;
    }
}
