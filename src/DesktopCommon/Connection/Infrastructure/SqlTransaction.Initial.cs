/*
 * Wraps an NpgsqlTransaction so that commit, rollback and savepoint calls pass through to Npgsql,
 * while a flag records whether the transaction has ended and gates a caller-supplied cleanup
 * callback.
 */
namespace Desktop.Common.Connection.Infrastructure {
    using global::Infrastructure.Data;
    using Npgsql;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Once it ends, by commit, rollback or disposal, later Commit and Rollback calls do nothing.
    /// The cleanup callback runs once, after the first successful end or else at disposal.
    /// </summary>
    public sealed class SqlTransaction : ISqlTransaction {
        private readonly NpgsqlTransaction dbTransaction;
        private readonly Action onCleanup;
        /// <summary>
        /// Set only after Npgsql has completed the commit or rollback, or in Dispose's finally
        /// block.
        /// </summary>
        private bool transactionEnded;

        internal SqlTransaction(NpgsqlTransaction dbTransaction, Action onCleanup) {
            this.dbTransaction = dbTransaction;
            this.onCleanup = onCleanup;
        }

        public bool IsCompleted => transactionEnded;

        public void Commit() {
            if (transactionEnded) {
                return;
            }

            // If Commit throws, the flag stays false and the callback does not run, so a later
            // Dispose still attempts a rollback and then runs the cleanup.
            this.dbTransaction.Commit();
            transactionEnded = true;
            onCleanup?.Invoke();
        }

        public async Task CommitAsync(CancellationToken cancellationToken = default) {
            if (transactionEnded) {
                return;
            }

            await dbTransaction.CommitAsync(cancellationToken);
            transactionEnded = true;
            onCleanup?.Invoke();
        }

        public void Rollback() {
            if (transactionEnded) {
                return;
            }

            this.dbTransaction.Rollback();
            transactionEnded = true;
            onCleanup?.Invoke();
        }

        public async Task RollbackAsync(CancellationToken cancellationToken = default) {
            if (transactionEnded) {
                return;
            }

            await dbTransaction.RollbackAsync(cancellationToken);
            transactionEnded = true;
            onCleanup?.Invoke();
        }

        /// <summary>
        /// Savepoint calls do not check transactionEnded; they go straight to Npgsql even after the
        /// transaction has ended.
        /// </summary>
        public void Savepoint(string name) => this.dbTransaction.Save(name);

        public Task SavepointAsync(string name, CancellationToken cancellationToken = default) =>
            this.dbTransaction.SaveAsync(name, cancellationToken);

        public void RollbackSavepoint(string name) => this.dbTransaction.Rollback(name);

        public Task RollbackSavepointAsync(string name, CancellationToken cancellationToken = default) =>
            this.dbTransaction.RollbackAsync(name, cancellationToken);

        public void Dispose() {
            try {
                if (!transactionEnded) {
                    // An ObjectDisposedException from this rollback is swallowed. Any other
                    // exception still passes through the finally block before it propagates.
                    Rollback();
                }
            } catch (ObjectDisposedException) {
                // Ignore if already disposed.
            } finally {
                // Always disposed, even when the rollback failed.
                dbTransaction.Dispose();
                // This is reached still false only if the rollback threw, so the callback runs
                // exactly once either way.
                if (!transactionEnded) {
                    transactionEnded = true;
                    onCleanup?.Invoke();
                }
            }
        }
    }
}
