/*
 * Starts a transaction on the SQL proxy for the configured database and application name, and
 * returns a SqlProxyTransaction bound to the same client and options. Execute and ExecuteAsync
 * follow the same path: call the proxy, throw SqlProxyDbException if the reply carries an Error,
 * and otherwise build the transaction object.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data.SqlProxy.Commands;

internal sealed class BeginTransactionCommand : IDbCommand<ISqlTransaction>
{
    private readonly ISqlProxyClient client;
    private readonly ISqlProxyExecutorOptions options;

    public BeginTransactionCommand(
        [DisallowNull] ISqlProxyClient client, 
        [DisallowNull] ISqlProxyExecutorOptions options)
    {
        // Starting a transaction runs outside any transaction, so this command's Transaction
        // property stays null.
        Transaction = null;
        this.client = client;
        this.options = options;
    }

    public ISqlTransaction Transaction { get; }

    public ISqlTransaction Execute()
    {
        // The reply is only checked for Error; nothing else from it is passed into the transaction
        // object.
        var result = client.BeginTransaction(options.Database, options.ApplicationName);
        if (result.Error != null)
        {
            throw new SqlProxyDbException(result.Error);
        }

        return new SqlProxyTransaction(client, options);
    }

    public async Task<ISqlTransaction> ExecuteAsync(CancellationToken cancellationToken = default)
    {
        var result = await client.BeginTransactionAsync(options.Database, options.ApplicationName, cancellationToken).ConfigureAwait(false);
        if (result.Error != null)
        {
            throw new SqlProxyDbException(result.Error);
        }

        return new SqlProxyTransaction(client, options);
    }
}
