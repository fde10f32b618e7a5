/*
 * Supplies the transaction commands used by the single-transaction manager: beginning needs the
 * proxy client and options to open a transaction, while commit and rollback act only on the
 * ISqlTransaction they are given.
 */
using Frontend.Infrastructure.Data.SqlProxy.Commands;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data.SqlProxy;

internal sealed class SqlProxyTransactionCommandFactory : IDbTransactionCommandFactory
{
    private readonly ISqlProxyExecutorOptions proxyOptions;
    private readonly ISqlProxyClient sqlProxyClient;

    public SqlProxyTransactionCommandFactory(ISqlProxyExecutorOptions proxyOptions, ISqlProxyClient sqlProxyClient)
    {
        this.proxyOptions = proxyOptions;
        this.sqlProxyClient = sqlProxyClient;
    }

    public IDbCommand<ISqlTransaction> CreateBeginCommand()
    {
        return new BeginTransactionCommand(this.sqlProxyClient, this.proxyOptions);
    }

    public IDbCommand<bool> CreateCommitCommand(ISqlTransaction transaction)
    {
        return new CommitTransactionCommand(transaction);
    }

    public IDbCommand<bool> CreateRollbackCommand(ISqlTransaction transaction)
    {
        return new RollbackTransactionCommand(transaction);
    }
}
