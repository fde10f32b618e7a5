/*
 * Runs SQL through the static CSQLQuery helper against the current project's connection. The
 * error-handling mode is fixed by the subclass: SqlExecuterUi shows errors and warnings, while
 * SqlExecuterThrows throws. The static factory methods create the executers. Reader-based calls
 * take a lock on the shared connection object, and ExecuteScalar is built on ExecuteToReader.
 * BeginTransaction stores a holder and passes it a callback that clears that field again.
 */
using Frontend.Infrastructure.Data;
using Infrastructure.Data;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.SQL;
using Npgsql;
using System;
using System.Data.Common;

namespace Torvoza.Galtenix.Library
{
    public abstract class SqlExecuter : ISqlExecuter, ISqlReadExecuter
    {
        public static ISqlExecuter CreateShowsUI() => new SqlExecuterUi();

        public static ISqlExecuter CreateThrows() => new SqlExecuterThrows();
        /// <summary>
        /// Builds the same class as CreateThrows, typed as ISqlExecuterThrows for callers that need
        /// that interface.
        /// </summary>
        public static ISqlExecuterThrows CreateThrowsLegacy() => new SqlExecuterThrows();

        private TransactionHolder activeTransaction;

        protected SqlExecuter(SqlQueryErrorHandling errorHandling) => ErrorHandling = errorHandling;

        /// <summary>
        /// The lock target is the connection object itself, so all executers of either subclass
        /// serialize reader work on one monitor while that connection stays current.
        /// </summary>
        internal object LockObject => ProjectBase.CurrentInstance.Connection;

        ISqlServerInfo ISqlReadExecuter.ServerInfo => ProjectBase.CurrentInstance.Connection;

        protected internal SqlQueryErrorHandling ErrorHandling { get; }

        ISqlEnumerableResult ISqlExecuter.ExecuteQuery(string command, IParamDictionary parameters) => OnExecuteQuery(command, parameters);
        bool ISqlExecuter.ExecuteNonQuery(string command, IParamDictionary parameters) => CSQLQuery.ExecuteNoneQuery(command, parameters, ErrorHandling);

        bool ISqlReadExecuter.ExecuteToReader(string command, Action<DbDataReader> readAction, IParamDictionary parameters)
        {
            lock (LockObject)
            {
                // The reader action runs only when the query succeeded, and the result is disposed
                // before the lock is released.
                using (var s = CSQLQuery.ExecuteQuery(command, parameters, ExecuteMethod.ToReader, ErrorHandling))
                {
                    if (s.Success) s.ExecuteReaderAction(readAction);

                    return s.Success;
                }
            }
        }

        ISqlTransaction ISqlExecuter.BeginTransaction()
        {
            // Each call replaces the stored holder; the callback sets the field back to null.
            activeTransaction = new TransactionHolder(ProjectBase.CurrentInstance.Connection.BeginTransaction(),
                () =>
                {
                    activeTransaction = null;
                });
            return activeTransaction;
        }

        object ISqlReadExecuter.ExecuteScalar(string command, IParamDictionary parameters)
        {
            object result = null;
            ((ISqlReadExecuter)this).ExecuteToReader(command, reader =>
            {
                // Takes the first column of the first row. A query with no rows, or one whose read
                // action never runs, yields null, while a database NULL comes back as
                // DBNull.Value.
                if (reader.HasRows && reader.Read())
                {
                    result = reader[0];
                }
            }, parameters);
            return result;
        }

        /// <summary>
        /// The base implementation asks CSQLQuery for a filled table (ExecuteMethod.ToTable) rather
        /// than a reader; subclasses may override it.
        /// </summary>
        protected virtual ISqlEnumerableResult OnExecuteQuery(string command, IParamDictionary parameters) => CSQLQuery.ExecuteQuery(command, parameters, ExecuteMethod.ToTable, ErrorHandling);
    }

    public sealed class SqlExecuterUi : SqlExecuter
    {
        public SqlExecuterUi() : base(SqlQueryErrorHandling.ShowUIErrorAndWarnings) { }
    }

    public sealed class SqlExecuterThrows : SqlExecuter, ISqlExecuterThrows
    {
        public SqlExecuterThrows() : base(SqlQueryErrorHandling.ThrowException) { }
    }
}
