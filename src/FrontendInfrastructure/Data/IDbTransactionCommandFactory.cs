using Infrastructure.Data;

namespace Frontend.Infrastructure.Data
{
    /// <summary>
    /// Builds the commands that begin, commit and roll back a transaction.
    /// </summary>
    public interface IDbTransactionCommandFactory
    {
        IDbCommand<ISqlTransaction> CreateBeginCommand();

        IDbCommand<bool> CreateCommitCommand(ISqlTransaction transaction);

        IDbCommand<bool> CreateRollbackCommand(ISqlTransaction transaction);
    }
}
