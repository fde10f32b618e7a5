using System;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data
{
    /// <summary>
    /// A transaction begun through the transaction commands. Commit and rollback run through the
    /// command executer; disposing an open transaction rolls it back. onCompleted runs once, when
    /// the transaction ends.
    /// </summary>
    internal sealed class DbTransaction : ISqlTransaction
    {
        private readonly ISqlTransaction transaction;
        private readonly IDbTransactionCommandFactory commandFactory;
        private readonly IDbCommandExecuter commandExecuter;
        private readonly Action onCompleted;

        private DbTransaction(ISqlTransaction transaction, IDbTransactionCommandFactory commandFactory, IDbCommandExecuter commandExecuter, Action onCompleted)
        {
            this.transaction = transaction;
            this.commandFactory = commandFactory;
            this.commandExecuter = commandExecuter;
            this.onCompleted = onCompleted;
        }

        public bool IsCompleted { get; private set; }

        public static DbTransaction Start(IDbTransactionCommandFactory commandFactory, IDbCommandExecuter commandExecuter, Action onCompleted)
        {
            var transaction = commandExecuter.Execute(commandFactory.CreateBeginCommand())
                              ?? throw new InvalidOperationException("The database transaction could not be started.");
            return new DbTransaction(transaction, commandFactory, commandExecuter, onCompleted);
        }

        public static async Task<DbTransaction> StartAsync(IDbTransactionCommandFactory commandFactory, IDbCommandExecuter commandExecuter, Action onCompleted, CancellationToken cancellationToken)
        {
            var transaction = await commandExecuter.ExecuteAsync(commandFactory.CreateBeginCommand(), cancellationToken).ConfigureAwait(false)
                              ?? throw new InvalidOperationException("The database transaction could not be started.");
            return new DbTransaction(transaction, commandFactory, commandExecuter, onCompleted);
        }

        public void Commit()
        {
            if (IsCompleted)
                return;
            commandExecuter.Execute(commandFactory.CreateCommitCommand(transaction));
            Complete();
        }

        public async Task CommitAsync(CancellationToken cancellationToken = default)
        {
            if (IsCompleted)
                return;
            await commandExecuter.ExecuteAsync(commandFactory.CreateCommitCommand(transaction), cancellationToken).ConfigureAwait(false);
            Complete();
        }

        public void Rollback()
        {
            if (IsCompleted)
                return;
            commandExecuter.Execute(commandFactory.CreateRollbackCommand(transaction));
            Complete();
        }

        public async Task RollbackAsync(CancellationToken cancellationToken = default)
        {
            if (IsCompleted)
                return;
            await commandExecuter.ExecuteAsync(commandFactory.CreateRollbackCommand(transaction), cancellationToken).ConfigureAwait(false);
            Complete();
        }

        public void Savepoint(string name) => transaction.Savepoint(name);

        public Task SavepointAsync(string name, CancellationToken cancellationToken = default) => transaction.SavepointAsync(name, cancellationToken);

        public void RollbackSavepoint(string name) => transaction.RollbackSavepoint(name);

        public Task RollbackSavepointAsync(string name, CancellationToken cancellationToken = default) => transaction.RollbackSavepointAsync(name, cancellationToken);

        public void Dispose()
        {
            try
            {
                Rollback();
            }
            finally
            {
                Complete();
                transaction.Dispose();
            }
        }

        private void Complete()
        {
            if (IsCompleted)
                return;
            IsCompleted = true;
            onCompleted?.Invoke();
        }
    }
}
