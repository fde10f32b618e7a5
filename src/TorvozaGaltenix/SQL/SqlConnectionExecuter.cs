/*
 * Runs SQL commands directly on a connection that a factory supplies on each call, and passes
 * failures to the configured ISqlQueryErrorHandler. SqlExecuterWithConnection fixes the factory to
 * one connection and can choose a UI or throwing handler from an error-handling setting.
 * ExecuteScalar is built on ExecuteToReader, which locks the connection object while the reader
 * runs.
 */
using Infrastructure.Data;
using Torvoza.Galtenix.Library;
using Npgsql;
using System;
using System.Data;
using System.Data.Common;

namespace Torvoza.Galtenix.SQL
{
    public class SqlConnectionExecuter : ISqlExecuter, ISqlReadExecuter
    {
        private readonly Func<ISqlConnection> connectionFactory;
        /// <summary>
        /// Holds the last transaction handed out; the callback given to TransactionHolder resets it
        /// to null.
        /// </summary>
        private TransactionHolder activeTransaction;

        public SqlConnectionExecuter(Func<ISqlConnection> connectionFactory, ISqlQueryErrorHandler errorHandler)
        {
            this.connectionFactory = connectionFactory;
            ErrorHandler = errorHandler;
        }

        public ISqlServerInfo ServerInfo
        {
            // Calls the factory on every read, so the value comes from whichever connection the
            // factory returns at that moment.
            get { return connectionFactory().ServerInfo; }
        }

        protected internal ISqlQueryErrorHandler ErrorHandler { get; private set; }

        public ISqlEnumerableResult ExecuteQuery(string command, IParamDictionary parameters)
        {
            var conn = connectionFactory();
            return CSQLQuery.ExecuteQuery(conn, command, parameters, ExecuteMethod.ToTable, ErrorHandler);
        }

        public bool ExecuteNonQuery(string command, IParamDictionary parameters)
        {
            var conn = connectionFactory();
            return CSQLQuery.ExecuteNoneQuery(conn, command, parameters, CommandType.Text, ErrorHandler);
        }

        public bool ExecuteToReader(string command, Action<DbDataReader> readAction, IParamDictionary parameters)
        {
            var conn = connectionFactory();
            // Locking on the connection instance stops two callers of this method from using a
            // reader on the same connection at once.
            lock (conn)
            {
                using (var query = CSQLQuery.ExecuteQuery(conn, command, parameters, ExecuteMethod.ToReader, ErrorHandler))
                {
                    // The read action runs only on success; the success flag is the return value
                    // either way.
                    if (query.Success) query.ExecuteReaderAction(readAction);
                    return query.Success;
                }
            }
        }

        public ISqlTransaction BeginTransaction()
        {
            var conn = connectionFactory();
            activeTransaction = new TransactionHolder(conn.BeginTransaction(), () => activeTransaction = null);
            return activeTransaction;
        }

        public object ExecuteScalar(string command, IParamDictionary parameters)
        {
            object result = null;
            // Reads only column 0 of the first row; null means the query failed or returned no
            // rows.
            ExecuteToReader(command, reader => { if (reader.HasRows && reader.Read()) result = reader[0]; }, parameters);
            return result;
        }
    }
    public class SqlExecuterWithConnection : SqlConnectionExecuter
    {
        public SqlExecuterWithConnection(ISqlConnection connection, ISqlQueryErrorHandler errorHandler) : base(() => connection, errorHandler) { }

        public SqlExecuterWithConnection(ISqlConnection connection, Frontend.Infrastructure.Data.SqlQueryErrorHandling errorHandling) : base(() => connection, SqlErrorHandlingToHandler(errorHandling)) { }

        /// <summary>
        /// UI maps to UISqlQueryErrorHandler; every other value, not only Throw, maps to
        /// ThrowingSqlQueryErrorHandler.
        /// </summary>
        private static ISqlQueryErrorHandler SqlErrorHandlingToHandler(Frontend.Infrastructure.Data.SqlQueryErrorHandling sqlQueryErrorHandling)
        {
            if (sqlQueryErrorHandling == Frontend.Infrastructure.Data.SqlQueryErrorHandling.UI)
            {
                return new UISqlQueryErrorHandler();
            }

            return new ThrowingSqlQueryErrorHandler();
        }
    }
}
