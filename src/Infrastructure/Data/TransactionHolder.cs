using System;
using Dapper;

namespace Infrastructure.Data
{
    /// <summary>
    /// This <see cref="TransactionHolder"/> class is used to ensure that transactions are correctly 
    /// rolled-back/committed to the database, even in-case of uncaught exceptions during query-updates.
    /// 
    /// The given database-transaction is commited to the database, when the <see cref="Commit"/>-function is called.
    /// 
    /// If <see cref="Commit"/> is not called before the object is <see cref="IDisposable.Dispose"/>d the transaction will be rolled-back.
    /// 
    /// This means the object should be used with <see langword="using"/> blocks (for disposal), and that the <c>Commit</c>-function
    /// should always be called before the end of these <c>using</c> blocks.
    /// </summary>
    public sealed class TransactionHolder : ISqlTransaction
    {
        private readonly ISqlTransaction transaction;
        private readonly Action onCleanup;

        /// <summary>
        /// Set once the transaction has been committed or rolled back. After that, Commit, Rollback
        /// and Dispose do not end the transaction again.
        /// </summary>
        private bool transactionEnded;

        public TransactionHolder( [System.Diagnostics.CodeAnalysis.DisallowNull] ISqlTransaction transaction )
        {
            Infrastructure.Extensions.ValidationExtensions.ThrowIfNull( transaction, "transaction" );
            this.transaction = transaction;
        }

        public TransactionHolder( [System.Diagnostics.CodeAnalysis.DisallowNull] ISqlTransaction transaction, [System.Diagnostics.CodeAnalysis.AllowNull] Action onCleanup )
            : this( transaction )
        {
            this.onCleanup = onCleanup;
        }

        public bool IsCompleted => transactionEnded;

        public void Commit()
        {
            if( transactionEnded )
                return;

            // The flag is set only after Commit returns. If Commit throws, the transaction still
            // counts as open and Dispose will try a rollback.
            transaction.Commit();
            transactionEnded = true;

            // onCleanup runs at most once, after whichever of commit or rollback ends the
            // transaction first. It does not run if that call throws.
            onCleanup?.Invoke();
        }

        public async System.Threading.Tasks.Task CommitAsync( System.Threading.CancellationToken cancellationToken = default )
        {
            if( transactionEnded )
                return;

            await transaction.CommitAsync( cancellationToken ).ConfigureAwait( false );
            transactionEnded = true;

            onCleanup?.Invoke();
        }

        public void Rollback()
        {
            if( transactionEnded )
                return;

            transaction.Rollback();
            transactionEnded = true;

            onCleanup?.Invoke();
        }

        public async System.Threading.Tasks.Task RollbackAsync( System.Threading.CancellationToken cancellationToken = default )
        {
            if( transactionEnded )
                return;

            await transaction.RollbackAsync( cancellationToken ).ConfigureAwait( false );
            transactionEnded = true;

            onCleanup?.Invoke();
        }

        /// <summary>
        /// Savepoints are passed straight through and do not change transactionEnded.
        /// </summary>
        public void Savepoint( string name )
        {
            transaction.Savepoint( name );
        }

        public System.Threading.Tasks.Task SavepointAsync( string name, System.Threading.CancellationToken cancellationToken = default )
        {
            return transaction.SavepointAsync( name, cancellationToken );
        }

        public void RollbackSavepoint( string name )
        {
            transaction.RollbackSavepoint( name );
        }

        public System.Threading.Tasks.Task RollbackSavepointAsync( string name, System.Threading.CancellationToken cancellationToken = default )
        {
            return transaction.RollbackSavepointAsync( name, cancellationToken );
        }

        public void Dispose()
        {
            // Dispose without a prior commit rolls back, and that rollback also triggers
            // onCleanup.
            try
            {
                if( !transactionEnded )
                    Rollback();
            }
            finally
            {
                // The inner transaction is always disposed, whether it was committed or rolled back.
                transaction.Dispose();
            }
        }
    }
}
