/*
 * Rolls back a given transaction through the IDbCommand shape, in sync and async forms.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data.SqlProxy.Commands;

internal sealed class RollbackTransactionCommand : IDbCommand<bool>
{
    public RollbackTransactionCommand(
        [DisallowNull] ISqlTransaction transaction)
    {
        Transaction = transaction;
    }

    [NotNull] public ISqlTransaction Transaction { get; }

    public bool Execute()
    {
        // The result is true whenever Rollback returns; a failed rollback can only surface as an
        // exception from Rollback, never as false.
        Transaction.Rollback();
        return true;
    }

    public async Task<bool> ExecuteAsync(CancellationToken cancellationToken = default)
    {
        await Transaction.RollbackAsync(cancellationToken).ConfigureAwait(false);
        return true;
    }
}
