/*
 * Wraps an Npgsql transaction so that it ends at most once: Commit or Rollback makes the database
 * call, marks the transaction ended and then runs the cleanup callback. Dispose rolls back an
 * unfinished transaction, still runs cleanup if that rollback throws, and always disposes the
 * underlying transaction.
 */
using Frontend.Infrastructure.Data;
using Infrastructure.Data;
using Npgsql;
using System;

namespace Torvoza.Galtenix.SQL
{
    public sealed class cSQLTransaction : ISqlTransaction
    {
        private readonly NpgsqlTransaction dbTransaction;
        private readonly Action onCleanup;
        private bool transactionEnded;
        internal cSQLTransaction(NpgsqlTransaction dbTransaction, Action onCleanup)
        {
            this.dbTransaction = dbTransaction;
            this.onCleanup = onCleanup;
        }
        public void Commit()
        {
            if (transactionEnded) return;
            dbTransaction.Commit();
            // The flag is set only after Commit succeeds, so a failed commit stays open for
            // Dispose to roll back.
            transactionEnded = true;
            onCleanup?.Invoke();
        }

        public void Rollback()
        {
            if (transactionEnded) return;
            dbTransaction.Rollback();
            transactionEnded = true;
            onCleanup?.Invoke();
        }

        public void Savepoint(string name)
        {
            dbTransaction.Save(name);
        }

        public void RollbackSavepoint(string name)
        {
            dbTransaction.Rollback(name);
        }

        public void Dispose()
        {
            try
            {
                if(!transactionEnded)
                {
                   Rollback();
                }
            }
            finally
            {
                try
                {
                    // The flag can still be false here only when Rollback threw, so cleanup runs
                    // exactly once.
                    if (!transactionEnded)
                    {
                        transactionEnded = true;
                        onCleanup?.Invoke();
                    }
                }
                finally
                {
                    dbTransaction.Dispose();
                }
            }
        }
    }
}
