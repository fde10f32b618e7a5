/*
 * Runs one PostgreSQL command on a shared SqlConnection and exposes the outcome as a
 * forward-moving row cursor, a live data reader or a success flag. ExecuteQuery and
 * ExecuteNoneQuery build an NpgsqlCommand and pass it to the private constructor, which executes
 * it at once under a lock on the connection. Execute calls RunQuery. When the failure looks like a
 * lost connection, HandleConnectionDown disconnects, reconnects and runs the command once more,
 * and throws SqlDisconnectException if that cannot succeed. The stored SqlQueryResult then backs
 * the field getters, which read the DataTable row at CurrentRowPosition, and a static kill switch
 * makes every run throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Net.Sockets;
using Frontend.Infrastructure.Data;
using Infrastructure;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Torvoza.Galtenix.SQL;
using Npgsql;
using Desktop.Common.Connection.Infrastructure;

namespace Torvoza.Galtenix.Library
{
    /// <summary>
    /// Should not be used instantly, use IDbItemExecuter instead.
    /// </summary>
    public class CSQLQuery : ISqlEnumerableResult, ICloseSqlResult
    {
        /// <summary>
        /// Messages that mark an exception as a dropped connection. IsLostConnectionException
        /// matches them either exactly, ignoring case, or as a case-sensitive substring of a
        /// message. Some entries are localized wordings of English ones, so the check still works
        /// under those system languages.
        /// </summary>
        private static readonly HashSet<string> LostConnectionMessages = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "The Connection is broken",
            "The session is finished and it's no longer valid.",
            "The Connection is not open",
            "Connection is not open",
            "Error while reading from the socket",
            "No response from the backend",
            "IO exception during read",
            "I/O error occurred",
            "Data Exception",
            "Cannot access a closed Stream",
            "Could not receive data from server",
            "Could not send query to backend",
            "Unexpected protocol character from backend (send_query)",
            "Unable to write data to the transport connection",
            "Unable to read data from the transport connection",
            "Failed to establish a connection",
            "Cannot write to a BufferedStream",
            "Kan ikke skrive til en BufferedStream",
            "Connection already open",
            "An existing connection was forcibly closed by the remote host",
            "En eksisterende tilkobling ble tvangslukket av den eksterne verten",
            "An established connection was aborted by the software in your host machine",
            "En etablert tilkobling ble avbrutt av programvaren på vertsmaskinen",
            "57P01"
        };

        /// <summary>
        /// Compared with each exception's exact runtime type, so a class derived from one of these
        /// does not match by type alone.
        /// </summary>
        private static readonly HashSet<Type> LostConnectionExceptionTypes = new HashSet<Type>
        {
            typeof(SocketException),
            typeof(System.IO.IOException),
            typeof(TimeoutException)
        };

        /// <summary>
        /// Shared by every instance, and RunQuery checks it before each run, including the retry
        /// after a reconnect.
        /// </summary>
        private static bool killSwitch;

        private readonly SqlConnection dbConnection;
        private readonly ISqlQueryErrorHandler errorHandler;
        /// <summary>
        /// Stays null when the connection is null, when a DataException unrelated to the connection
        /// is caught, or when a retried run ends in a handled NpgsqlException; Success is then
        /// false, Error null and EOF true.
        /// </summary>
        private SqlQueryResult result;

        /// <summary>
        /// Execution happens inside the constructor, so a returned instance already holds its
        /// result.
        /// </summary>
        private CSQLQuery(SqlConnection connection, DbCommand cmd, ExecuteMethod method, ISqlQueryErrorHandler errorHandler) :
            this(connection, errorHandler)
        {
            Execute((NpgsqlCommand) cmd, method);
        }

        private CSQLQuery(SqlConnection connection, ISqlQueryErrorHandler errorHandler)
        {
            CurrentRowPosition = 0;
            dbConnection = connection;
            // Without a connection the error handler stays unset; Execute also returns early in
            // that case, so the instance reports no rows and no success.
            if (connection == null)
            {
                return;
            }

            this.errorHandler = errorHandler;
        }

        public ISqlConnection Connection => dbConnection;

        public bool Success { get { return result != null && result.Success; } }

        public DbException Error { get { return result?.Exception; } }

        /// <summary>
        /// Set only for ToReader runs; ExecuteReaderAction hands it to a callback and disposes the
        /// connection afterwards.
        /// </summary>
        public DbDataReader Reader { get { return result.ResultReader; } }

        /// <summary>
        /// A failed or missing result counts as end of data. A ToReader run has no table, so
        /// RowCount 0 equals position 0 and EOF is true at once; its rows are read only through
        /// Reader.
        /// </summary>
        public bool EOF
        {
            get
            {
                if (!Success)
                {
                    return true;
                }

                return RowCount == CurrentRowPosition;
            }
        }

        public int RowCount { get { return result?.ResultTable?.Rows.Count ?? 0; } }

        protected int CurrentRowPosition { get; set; }


        internal static void SetKillSwitch(bool enabled = true)
        {
            killSwitch = enabled;
        }

        /// <summary>
        /// A parameter mapped to null is sent as DBNull.Value, that is SQL NULL. The using block
        /// disposes the command after the constructor has run it.
        /// </summary>
        internal static CSQLQuery ExecuteQuery(ISqlConnection connection, string command,
            IReadOnlyDictionary<string, object> parameters, ExecuteMethod method, ISqlQueryErrorHandler sqlQueryErrorHandler)
        {
            using (var cmd = (NpgsqlCommand)connection.CreateCommand())
            {
                cmd.CommandText = command;
                if (parameters != null)
                {
                    foreach (KeyValuePair<string, object> param in parameters)
                    {
                        DBUtil.ThrowIfInvalidParam(param.Key, param.Value); 
                        cmd.Parameters.AddWithValue(param.Key, param.Value ?? DBNull.Value);
                    }
                }

                return new CSQLQuery((SqlConnection)connection, cmd, method, sqlQueryErrorHandler);
            }
        }

        /// <summary>
        /// Returns false when PostgreSQL rejects the command (after the error handler has seen it)
        /// or when a DataException unrelated to the connection occurs. A connection that cannot be
        /// restored ends in SqlDisconnectException instead.
        /// </summary>
        internal static bool ExecuteNoneQuery(ISqlConnection connection, string command, IReadOnlyDictionary<string, object> parameters, CommandType type, ISqlQueryErrorHandler sqlQueryErrorHandler)
        {
            using (var cmd = (NpgsqlCommand)connection.CreateCommand())
            {
                cmd.CommandText = command;
                cmd.CommandType = type;
                if (parameters != null)
                {
                    foreach (KeyValuePair<string, object> param in parameters)
                    {
                        DBUtil.ThrowIfInvalidParam(param.Key, param.Value);
                        cmd.Parameters.AddWithValue(param.Key, param.Value ?? DBNull.Value);
                    }
                }

                return new CSQLQuery((SqlConnection)connection, cmd, ExecuteMethod.NoneQuery, sqlQueryErrorHandler).Success;
            }
        }

        /// <summary>
        /// Returns true on the first exception from GetAllExceptionsRecursive whose type is listed
        /// or whose message equals or contains a listed message. For example, "Unable to read data
        /// from the transport connection: timed out" matches by substring.
        /// </summary>
        public static bool IsLostConnectionException(Exception exception)
            => exception.GetAllExceptionsRecursive().Any(
                innerException => LostConnectionExceptionTypes.Contains(innerException.GetType())
                                  || LostConnectionMessages.Contains(innerException.Message)
                                  || LostConnectionMessages.Any(message => innerException.Message.Contains(message)));

        /// <summary>
        /// Disposes only the data reader, so a filled DataTable can still be read after Close.
        /// </summary>
        public void Close()
        {
            if (result?.ResultReader != null)
            {
                result.ResultReader.Dispose();
            }
        }

        /// <summary>
        /// Moves the cursor without bounds checking, and n may be negative. EOF is true only when
        /// the position equals RowCount exactly.
        /// </summary>
        public void Skip(int n)
        {
            CurrentRowPosition += n;
        }

        #region DBRecord interface

        public byte[] FieldGetBinaryByName(string name)
        {
            object o = FieldGetObjectByName(name);
            return o is byte[] array ? array : null;
        }

        public bool FieldGetBoolByName(string name)
        {
            return DBUtil.ToBool(FieldGetObjectByName(name));
        }

        /// <summary>
        /// Reads from the current row. A NULL column comes back as DBNull.Value, which the typed
        /// getters pass on to DBUtil.
        /// </summary>
        public object FieldGetObjectByName(string name)
        {
            if (EOF)
            {
                throw new ApplicationException("DataTable has no more rows");
            }

            return result.ResultTable.Rows[CurrentRowPosition][name];
        }

        public DateTime FieldGetDateTimeByName(string name)
        {
            // The as DateTime? cast gives null for DBNull or any non-DateTime value, and that null
            // becomes DateTime.MinValue.
            var value = FieldGetObjectByName(name) as DateTime?;
            return value ?? DateTime.MinValue;
        }

        public int FieldGetInt(int col)
        {
            return DBUtil.ToInt(FieldGetObject(col));
        }

        public int FieldGetIntByName(string name)
        {
            return DBUtil.ToInt(FieldGetObjectByName(name));
        }

        /// <summary>
        /// col is one-based, so col 1 reads the first column.
        /// </summary>
        public object FieldGetObject(int col)
        {
            if (EOF)
            {
                throw new ApplicationException("DataTable has no more rows");
            }

            return result.ResultTable.Rows[CurrentRowPosition][col - 1];
        }

        public string FieldGetStringByName(string name)
        {
            return DBUtil.FromDbString(FieldGetObjectByName(name));
        }

        #endregion

        void IDisposable.Dispose()
        {
            Close();
        }

        /// <summary>
        /// Yields the current row before advancing the shared cursor, so enumerating consumes rows
        /// and a second foreach after a full one yields nothing. Breaking after the first row at
        /// position 0 leaves the position at 0, because the Skip after that yield never runs.
        /// </summary>
        public IEnumerator<DataRow> GetEnumerator()
        {
            while (!EOF)
            {
                yield return result.ResultTable.Rows[CurrentRowPosition];
                Skip(1);
            }
        }

        /// <summary>
        /// Pairs with RunQuery, which does not dispose the connection on ToReader runs. The finally
        /// block disposes it once the callback finishes or fails. PostgreSQL errors go to the error
        /// handler, and any other exception propagates after the disposal.
        /// </summary>
        internal void ExecuteReaderAction(Action<DbDataReader> readerAction)
        {
            try
            {
                readerAction(Reader);
            }
            catch (PostgresException exc)
            {
                _ = exc.Where; // For debugging purposes only
                this.errorHandler.HandleError(exc);
            }
            finally
            {
                Connection.Dispose();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void Execute(NpgsqlCommand command, ExecuteMethod method)
        {
            if (dbConnection == null)
            {
                return;
            }

            // Locking on the connection object serializes executions and retries across every
            // CSQLQuery that shares that connection.
            lock (dbConnection)
            {
                SqlQueryResult queryResult;

                try
                {
                    queryResult = RunQuery(command, method);

                    // A PostgreSQL error returned as a result rather than thrown can still mean a
                    // dropped connection, so it is checked here too.
                    if (queryResult != null && !queryResult.Success && IsLostConnectionException(queryResult.Exception))
                    {
                        HandleConnectionDown(command, method, queryResult.Exception, out queryResult);
                    }
                }
                catch (DataException exc)
                {
                    if (IsLostConnectionException(exc))
                    {
                        HandleConnectionDown(command, method, exc, out queryResult);
                    }
                    else
                    {
                        // Any other DataException ends here: result stays unset and no error
                        // handler is called.
                        queryResult = null;
                    }
                }
                catch (Exception exc) when (IsLostConnectionException(exc))
                {
                    // Exceptions that do not look like a lost connection are not caught here. They
                    // propagate out of the constructor, as the kill-switch exception does.
                    HandleConnectionDown(command, method, exc, out queryResult);
                }

                if (queryResult == null)
                {
                    return;
                }

                result = queryResult;
                if (queryResult.Success)
                {
                    return;
                }

                errorHandler.HandleError(queryResult.Exception);
            }
        }

        private SqlQueryResult RunQuery(NpgsqlCommand cmd, ExecuteMethod method)
        {
            if (killSwitch)
            {
                throw new InvalidOperationException("Legacy SQLQuery not to be used after switching to SqlProxy");
            }
            using (BeginTrack(cmd))
            {
                // A connection already known to be down is reconnected before the run, and this
                // does not count toward HandleConnectionDown's attempts.
                if (!dbConnection.Connected)
                {
                    dbConnection.ReConnect();
                }

                try
                {
                    switch (method)
                    {
                        // The reader still needs the open connection, so the finally block skips
                        // disposal for this branch.
                        case ExecuteMethod.ToReader:
                            return new SqlQueryResult(cmd.ExecuteReader());
                        case ExecuteMethod.NoneQuery:
                            var affectedRows = cmd.ExecuteNonQuery();
                            return new SqlQueryResult(affectedRows);
                        // Every method other than ToReader and NoneQuery fills a DataTable, which
                        // is what RowCount, EOF and the field getters read.
                        default:
                            var table = new DataTable();
                            var adapter = new NpgsqlDataAdapter(cmd);
                            adapter.Fill(table);
                            return new SqlQueryResult(table);
                    }
                }
                catch (PostgresException pgException)
                {
                    _ = pgException.Where; // For debugging purposes only
                    // Only PostgreSQL errors become a failed result. A reader run disposes its
                    // connection here because the finally block skips that case.
                    if (method == ExecuteMethod.ToReader)
                    {
                        Connection.Dispose();
                    }

                    return new SqlQueryResult(pgException);
                }
                finally
                {
                    if (method != ExecuteMethod.ToReader)
                    {
                        Connection.Dispose();
                    }
                }
            }
        }

        private static IDisposable BeginTrack(NpgsqlCommand cmd)
        {
            // Debug builds wrap the run in SqlQueryTracker, using text from DBUtil.GetCommandText
            // and a 250 ms span. Other builds get a disposable that does nothing, so the using
            // block looks the same either way.
            return GaltenixInfo.DebugBuild()
                ? SqlQueryTracker.BeginTrack<CSQLQuery>(
                    DBUtil.GetCommandText(cmd.CommandText, cmd.Parameters),
                    TimeSpan.FromMilliseconds(250))
                : (IDisposable) new NoopDisposable();
        }

        /// <summary>
        /// Keeps the original failure as the inner exception so whoever catches this can still see
        /// it.
        /// </summary>
        private static void ThrowDisconnectException(Exception connectionException)
        {
            throw new SqlDisconnectException("The connection with the server was lost and unable to reconnect.",
                connectionException);
        }

        /// <summary>
        /// Runs only while Execute holds the lock. Example: if Disconnect succeeds but ReConnect
        /// fails on the first attempt and both succeed on the second, the loop stops after two
        /// attempts with ConnectionChanged fired twice. The command then runs once more.
        /// </summary>
        private void HandleConnectionDown(NpgsqlCommand command, ExecuteMethod method, Exception connectionException, out SqlQueryResult queryResult)
        {
            var connectionSucceeded = false;

            // Tries a disconnect and a reconnect up to three times; if none succeeds, the check
            // below throws, which releases the lock.
            for (var attempt = 0; attempt < 3 && !connectionSucceeded; attempt++)
            {
                //if we are disconnected correctly, but fail to re-connect, redo the disconnect attempt
                if (dbConnection.Disconnect() && dbConnection.ReConnect())
                {
                    //only break out of this loop if we successfully reconnected to the server
                    connectionSucceeded = true;
                }

                // Fires after every attempt, whether it succeeded or not.
                SqlConnection.ConnectionChanged.Fire();
            }

            // Decides by the connection's actual state, not by connectionSucceeded.
            if (!dbConnection.Connected)
            {
                ThrowDisconnectException(connectionException); //this unlocks the database
            }

            queryResult = null;

            try
            {
                queryResult = RunQuery(command, method);
            }
            catch (NpgsqlException exc)
            {
                // RunQuery already turns PostgresException into a result, so this catch sees other
                // NpgsqlException types. Those unrelated to the connection go to the error handler
                // and leave queryResult null.
                if (IsLostConnectionException(exc))
                {
                    ThrowDisconnectException(exc); //this unlocks the database
                }

                errorHandler.HandleError(exc);
            }
            catch (Exception exc)
            {
                if (IsLostConnectionException(exc))
                {
                    ThrowDisconnectException(exc); //this unlocks the database
                }

                throw;
            }

            if (queryResult != null && !queryResult.Success && IsLostConnectionException(queryResult.Exception))
            {
                ThrowDisconnectException(queryResult.Exception); //this unlocks the database
            }
        }

        /// <summary>
        /// Helper class used to wrap the result of running a query.
        /// </summary>
        private class SqlQueryResult
        {
            #region Constructors

            public SqlQueryResult(DataTable queryResultTable)
            {
                Success = true;
                ResultTable = queryResultTable;
            }

            public SqlQueryResult(DbDataReader reader)
            {
                Success = true;
                ResultReader = reader;
            }

            public SqlQueryResult(int affectedRows)
            {
                Success = true;
                AffectedRows = affectedRows;
            }

            /// <summary>
            /// The only failing shape, and RunQuery passes a PostgresException here. Each
            /// constructor sets exactly one payload; the other properties keep their defaults.
            /// </summary>
            public SqlQueryResult(NpgsqlException exc)
            {
                Success = false;
                Exception = exc;
            }

            #endregion

            #region Properties

            public bool Success { get; }

            public int AffectedRows { get; }

            public DataTable ResultTable { get; }

            public DbDataReader ResultReader { get; }

            public NpgsqlException Exception { get; }

            #endregion
        }
    }
}
