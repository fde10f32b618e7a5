/*
 * Commits a given transaction through the IDbCommand shape, in sync and async forms.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data.SqlProxy.Commands;

internal sealed class CommitTransactionCommand : IDbCommand<bool>
{
    public CommitTransactionCommand(
        [DisallowNull] ISqlTransaction transaction)
    {
        Transaction = transaction;
    }

    [NotNull] public ISqlTransaction Transaction { get; }

    public bool Execute()
    {
        // The result is true whenever Commit returns; a failed commit can only surface as an
        // exception from Commit, never as false.
        Transaction.Commit();
        return true;
    }

    public async Task<bool> ExecuteAsync(CancellationToken cancellationToken = default)
    {
        await Transaction.CommitAsync(cancellationToken).ConfigureAwait(false);
        return true;
    }
}
