/*
 * Lets at most one database transaction be active at a time across every instance in the process,
 * because the tracking field and the lock are static. BeginTransaction and BeginTransactionAsync
 * both take the shared semaphore. They refuse to start while a tracked transaction is still alive
 * and not completed, then start a DbTransaction and record it. The completion callback handed to
 * DbTransaction clears the record so that the next begin can pass.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

using Infrastructure;
using Infrastructure.Data;
using Infrastructure.Extensions;

namespace Frontend.Infrastructure.Data
{
    internal sealed class DbSingleTransactionManager : IDbTransactionManager
    {
        /// <summary>
        /// Weak, so a transaction that nobody holds can be collected; once it is collected, the
        /// check treats it as gone and a new one may start.
        /// </summary>
        private static WeakReference<ISqlTransaction> transactionReference;
        private static readonly SemaphoreSlim transactionLock = new SemaphoreSlim(1, 1);
        private readonly IDbTransactionCommandFactory dbTransactionCommandFactory;
        private readonly IDbCommandExecuter dbCommandExecuter;

        public DbSingleTransactionManager(
            [DisallowNull] IDbTransactionCommandFactory dbTransactionCommandFactory,
            [DisallowNull] IDbCommandExecuter dbCommandExecuter)
        {
            dbTransactionCommandFactory.ThrowIfNull(nameof(dbTransactionCommandFactory));
            dbCommandExecuter.ThrowIfNull(nameof(dbCommandExecuter));
            this.dbTransactionCommandFactory = dbTransactionCommandFactory;
            this.dbCommandExecuter = dbCommandExecuter;
        }

        /// <summary>
        /// Returns null when nothing was started, when the completion callback has cleared the
        /// record, or when the transaction was collected.
        /// </summary>
        public ISqlTransaction CurrentTransaction
        {
            get
            {
                if (transactionReference != null && transactionReference.TryGetTarget(out var transaction))
                {
                    return transaction;
                }

                return null;
            }
        }

        /// <summary>
        /// The check and the assignment run under a shared lock, so only one thread can pass the
        /// check.
        /// </summary>
        public ISqlTransaction BeginTransaction()
        {
            transactionLock.Wait();
            try
            {
                ThrowIfTransactionAlreadyStarted();

                var transaction = DbTransaction.Start(this.dbTransactionCommandFactory, this.dbCommandExecuter, OnTransactionCompleted);
                LogTransactionStarted();
                // Recorded only after Start succeeds; if Start throws, the previous record stays
                // and the finally still releases the lock.
                transactionReference = new WeakReference<ISqlTransaction>(transaction);

                return transaction;
            }
            finally
            {
                transactionLock.Release();
            }
        }

        public async Task<ISqlTransaction> BeginTransactionAsync(CancellationToken cancellationToken = default)
        {
            // Awaited outside the try: a cancelled wait throws before the slot is held, so the
            // finally does not release a slot it never acquired.
            await transactionLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                ThrowIfTransactionAlreadyStarted();

                var transaction = await DbTransaction.StartAsync(this.dbTransactionCommandFactory, this.dbCommandExecuter, OnTransactionCompleted, cancellationToken).ConfigureAwait(false);
                LogTransactionStarted();
                transactionReference = new WeakReference<ISqlTransaction>(transaction);

                return transaction;
            }
            finally
            {
                transactionLock.Release();
            }
        }

        private static void ThrowIfTransactionAlreadyStarted()
        {
            // An ObjectDisposedException while reading IsCompleted is swallowed, so a disposed
            // transaction counts as finished and does not block a new one.
            try
            {
                if (transactionReference != null && transactionReference.TryGetTarget(out var transaction) && !transaction.IsCompleted)
                {
                    throw new InvalidOperationException("Cannot start a database transaction while another transaction is active.");
                }
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private static void LogTransactionStarted()
        {
        }

        private static void LogTransactionCompleted()
        {
        }

        /// <summary>
        /// Passed to DbTransaction.Start as the completion callback; clearing the field makes
        /// CurrentTransaction return null and lets the next begin pass the check.
        /// </summary>
        private static void OnTransactionCompleted()
        {
            transactionReference = null;
            LogTransactionCompleted();
        }
    }
}
