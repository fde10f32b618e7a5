/*
 * Implements the ISqlExecuter operations on three collaborators: a command factory that builds
 * typed command objects, a transaction manager that supplies the open transaction, and a command
 * executer that runs commands sync or async. Each Execute method guards its arguments, builds the
 * command with the current transaction, then executes it. The Async variants differ only in
 * calling ExecuteAsync with the token. Subclasses supply only the server-info methods.
 */
using Infrastructure.Data;
using Infrastructure.Extensions;
using System;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Data
{
    public abstract class SqlExecuterBase : ISqlExecuter
    {
        private readonly IDbCommandExecuter dbCommandExecuter;
        private readonly IDbCommandFactory dbCommandFactory;
        private readonly IDbTransactionManager dbTransactionManager;


        public abstract ISqlServerInfo GetServerInfo();
        public abstract Task<ISqlServerInfo> GetServerInfoAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// private protected limits derivation to subclasses in this assembly.
        /// </summary>
        private protected SqlExecuterBase(IDbCommandExecuter dbCommandExecuter,
            IDbCommandFactory dbCommandFactory,
            IDbTransactionManager dbTransactionManager)
        {
            this.dbCommandExecuter = dbCommandExecuter;
            this.dbCommandFactory = dbCommandFactory;
            this.dbTransactionManager = dbTransactionManager;
        }

        public ISqlEnumerableResult ExecuteQuery(string command, IParamDictionary parameters)
        {
            command.ThrowIfNullOrWhiteSpace(nameof(command));

            // The transaction is read when the command is built, so the command is tied to
            // whatever transaction the manager reports at that moment.
            IDbCommand<ISqlEnumerableResult> dbCommand =
                dbCommandFactory.CreateQueryCommand(command, parameters, dbTransactionManager.CurrentTransaction);

            return dbCommandExecuter.Execute(dbCommand);
        }

        public Task<ISqlEnumerableResult> ExecuteQueryAsync(string command, IParamDictionary parameters,
            CancellationToken cancellationToken = default)
        {
            command.ThrowIfNullOrWhiteSpace(nameof(command));

            IDbCommand<ISqlEnumerableResult> dbCommand =
                dbCommandFactory.CreateQueryCommand(command, parameters, dbTransactionManager.CurrentTransaction);

            // The executer's task is returned without an await here. Any exception from the guard
            // or the factory is therefore thrown to the caller directly instead of being carried
            // by the returned task.
            return dbCommandExecuter.ExecuteAsync(dbCommand, cancellationToken);
        }

        public bool ExecuteNonQuery(string command, IParamDictionary parameters)
        {
            command.ThrowIfNullOrWhiteSpace(nameof(command));

            IDbCommand<bool> dbCommand =
                dbCommandFactory.CreateNonQueryCommand(command, parameters, dbTransactionManager.CurrentTransaction);

            return dbCommandExecuter.Execute(dbCommand);
        }

        public Task<bool> ExecuteNonQueryAsync(string command, IParamDictionary parameters,
            CancellationToken cancellationToken = default)
        {
            command.ThrowIfNullOrWhiteSpace(nameof(command));

            IDbCommand<bool> dbCommand =
                dbCommandFactory.CreateNonQueryCommand(command, parameters, dbTransactionManager.CurrentTransaction);

            return dbCommandExecuter.ExecuteAsync(dbCommand, cancellationToken);
        }

        public bool ExecuteToReader(string command, Action<DbDataReader> readAction, IParamDictionary parameters)
        {
            command.ThrowIfNullOrWhiteSpace(nameof(command));
            // The read callback is checked as well because the reader command is built around it.
            // The bool result comes from the executer, not from the callback.
            readAction.ThrowIfNull(nameof(readAction));

            IDbCommand<bool> dbCommand =
                dbCommandFactory.CreateReaderCommand(command, readAction, parameters, dbTransactionManager.CurrentTransaction);

            return dbCommandExecuter.Execute(dbCommand);
        }

        public Task<bool> ExecuteToReaderAsync(string command, Func<DbDataReader, Task> readDataTaskFactory, IParamDictionary parameters, CancellationToken cancellationToken = default)
        {
            command.ThrowIfNullOrWhiteSpace(nameof(command));
            // The async callback is checked for the same reason; it receives the reader and
            // returns a Task to await.
            readDataTaskFactory.ThrowIfNull(nameof(readDataTaskFactory));

            IDbCommand<bool> dbCommand =
                dbCommandFactory.CreateReaderCommand(command, readDataTaskFactory, parameters, dbTransactionManager.CurrentTransaction);

            return dbCommandExecuter.ExecuteAsync(dbCommand, cancellationToken);
        }

        public object ExecuteScalar(string command, IParamDictionary parameters)
        {
            command.ThrowIfNullOrWhiteSpace(nameof(command));

            IDbCommand<object> dbCommand = dbCommandFactory.CreateScalarCommand(command, parameters, dbTransactionManager.CurrentTransaction);

            return dbCommandExecuter.Execute(dbCommand);
        }

        public Task<object> ExecuteScalarAsync(string command, IParamDictionary parameters, CancellationToken cancellationToken = default)
        {
            command.ThrowIfNullOrWhiteSpace(nameof(command));

            IDbCommand<object> dbCommand = dbCommandFactory.CreateScalarCommand(command, parameters, dbTransactionManager.CurrentTransaction);

            return dbCommandExecuter.ExecuteAsync(dbCommand, cancellationToken);
        }

        /// <summary>
        /// This goes straight to the transaction manager without building a command. Commands built
        /// afterwards pick up the new transaction only through the manager's CurrentTransaction.
        /// </summary>
        public ISqlTransaction BeginTransaction()
        {
            return dbTransactionManager.BeginTransaction();
        }

        public Task<ISqlTransaction> BeginTransactionAsync(CancellationToken cancellationToken = default)
        {
            return dbTransactionManager.BeginTransactionAsync(cancellationToken);
        }
    }
}
