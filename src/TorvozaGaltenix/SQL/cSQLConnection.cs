/*
 * Wraps one Npgsql connection for the desktop client. It connects with a password callback,
 * reopens on demand, hands out at most one transaction at a time, and reports the server version
 * and encoding. A static Current slot holds the application's active connection and fires
 * ConnectionChanged when it is replaced. Each instance listens to the legacy SQL context accessor;
 * when the context changes, it rewrites the Options setting in the connection string, at once if
 * the connection is closed and at the next open otherwise. Dispose closes the connection only when
 * no transaction is active, and ending a transaction clears it and then calls Dispose.
 */
using Frontend.Infrastructure.Data;
using Frontend.Infrastructure.Notification;
using Infrastructure;
using Infrastructure.Data;
using Torvoza.Galtenix.Library;
using Npgsql;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Security;

namespace Torvoza.Galtenix.SQL
{
    public class cSQLConnection : ISqlConnection, ISqlServerInfo
    {
        /// <summary>
        /// Backing field for Current; it is static, so every instance in the process shares it.
        /// </summary>
        private static cSQLConnection currentConnection;

        /// <summary>
        /// Guards the check-and-create of transaction, so concurrent callers get the same
        /// transaction object.
        /// </summary>
        private readonly object initTransactionLock = new object();

        private readonly ISqlContextAccessor sqlContextAccessor;

        private string serverEncoding;
        private NpgsqlConnection npgsqlConnection;
        /// <summary>
        /// Connection string computed while the connection was open; OpenNpgsqlConnection applies
        /// it just before the next Open and then clears it.
        /// </summary>
        private string pendingConnectionString;

        /// <summary>
        /// Null until Connect succeeds, and ServerVersion treats null as not opened; it becomes 0.0
        /// when reading the version fails.
        /// </summary>
        private Version postgreSqlVersion;

        private cSQLTransaction transaction;

        public cSQLConnection()
        {
            var context = LegacySqlContextAccessor.Instance;
            // The singleton keeps this handler for its whole lifetime, so every instance created
            // stays subscribed.
            context.ContextChanged += SqlContextChanged;
            sqlContextAccessor = context;
        }

        public static WeakEvent ConnectionChanged { get; set; } = new WeakEvent();

        public static cSQLConnection Current
        {
            get => currentConnection;
            set
            {
                var oldConnection = currentConnection;
                currentConnection = value;

                // Equals handles nulls, so assigning null over null, or the same instance again,
                // fires nothing.
                if (!Equals(oldConnection, value)) ConnectionChanged.Fire();
            }
        }

        Version ISqlServerInfo.ServerVersion
        {
            get
            {
                if (postgreSqlVersion == null) throw new InvalidOperationException("Connection has not been opened");
                return postgreSqlVersion;
            }
        }

        /// <summary>
        /// Connected and CanConnect differ only in the state they require, Open or Closed; any
        /// other state, such as Connecting, makes both false, so neither Open nor Close is tried.
        /// </summary>
        public bool Connected => npgsqlConnection != null && !string.IsNullOrEmpty(npgsqlConnection.ConnectionString) && npgsqlConnection.State == ConnectionState.Open;

        public bool CanConnect => npgsqlConnection != null && !string.IsNullOrEmpty(npgsqlConnection.ConnectionString) && npgsqlConnection.State == ConnectionState.Closed;

        public Exception Error { get; private set; }

        /// <summary>
        /// Throws NullReferenceException before the first Connect, because npgsqlConnection is
        /// still null.
        /// </summary>
        public string Host => npgsqlConnection.Host;

        public string Database => npgsqlConnection.Database;

        public ISqlServerInfo ServerInfo
        {
            get { return this; }
        }

        public static void DisconnectAll()
        {
            // Only the Current connection is closed; other instances are left as they are, though
            // all pools are cleared.
            if (Current != null) Current.CloseNpgsqlConnection();

            NpgsqlConnection.ClearAllPools();
        }

        public DbCommand CreateCommand()
        {
            return npgsqlConnection.CreateCommand();
        }

        public ISqlTransaction BeginTransaction()
        {
            // A closed connection is reopened first; if that fails, the cause stored in Error
            // becomes the inner exception.
            if (!Connected && !ReConnect())
                throw new SqlDisconnectException("The connection could not be established.", Error);
            lock (initTransactionLock)
            {
                // Returns the existing transaction instead of nesting, so callers share one
                // transaction until it ends.
                if (transaction != null) return transaction;
                try
                {
                    var dbTransaction = npgsqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);
                    // The cleanup callback clears the field and then calls Dispose, which now
                    // finds no transaction and closes the connection.
                    transaction = new cSQLTransaction(dbTransaction, () =>
                    {
                        transaction = null;
                        Dispose();
                    });
                    return transaction;
                }
                catch (Exception exception)
                {
                    Error = exception;
                    throw new SqlTransactionException("The transaction could not be started.", exception);
                }
            }
        }

        public void Dispose()
        {
            // The connection has to stay open while a transaction is running, so Dispose does
            // nothing until the transaction ends.
            if (transaction != null) return;
            npgsqlConnection?.Close();
        }

        public bool Connect(string applicationName, string username, SecureString pwd, string host, int port, string database)
        {
            NpgsqlUtil.RegisterCustomPgTypes();

            // MaxPoolSize 1 allows at most one pooled physical connection per connection string,
            // and NoResetOnClose keeps session state when a pooled connection is reused; the idle
            // lifetime and pruning interval are in seconds (600 and 300).
            var dbConnectionStringBuilder = new NpgsqlConnectionStringBuilder
            {
                Host = host,
                Port = port,
                Username = username,
                Database = database,
                Pooling = true,
                SslMode = SslMode.Prefer,
                ApplicationName = applicationName,
                MinPoolSize = 0,
                MaxPoolSize = 1,
                ConvertInfinityDateTime = true,
                ConnectionIdleLifetime = 600,
                ConnectionPruningInterval = 300,
                IncludeErrorDetails = true,
                NoResetOnClose = true,
                CancellationTimeout = -1
            };
            return Connect(dbConnectionStringBuilder, pwd);
        }

        public bool Disconnect()
        {
            // An instance that never connected counts as already disconnected.
            if (npgsqlConnection == null) return true;
            if (!CloseNpgsqlConnection()) return false;
            // Clearing this connection's pool means the next open creates a new physical
            // connection instead of reusing an idle one.
            NpgsqlConnection.ClearPool(npgsqlConnection);
            return true;
        }

        public bool Connect(DbConnectionStringBuilder connectionStringBuilder, SecureString pwd)
        {
            // Direct cast: a builder that is not an NpgsqlConnectionStringBuilder throws
            // InvalidCastException.
            var npgsqlSql = (NpgsqlConnectionStringBuilder)connectionStringBuilder;

            // Command timeout in seconds: 60 in debug builds, 600 otherwise.
            if (GaltenixInfo.DebugBuild())
                npgsqlSql.CommandTimeout = (int)TimeSpan.FromMinutes(1).TotalSeconds;
            else
                npgsqlSql.CommandTimeout = (int)TimeSpan.FromMinutes(10).TotalSeconds;


            // Any open connection is closed first; if closing fails, Connect returns false and
            // keeps the old connection object.
            if (!CloseNpgsqlConnection()) return false;
            try
            {
                npgsqlConnection = new NpgsqlConnection { ConnectionString = npgsqlSql.ConnectionString };
                // A pending string belonged to the old connection and is discarded.
                pendingConnectionString = null;

                // The password is turned into plain text only when Npgsql asks for it, from the
                // SecureString captured here.
                npgsqlConnection.ProvidePasswordCallback = (host, port, db, username) => Infrastructure.Helpers.PasswordHelper.ConvertToUnsecureString(pwd);
            }
            catch (ArgumentException e)
            {
                // An ArgumentException from building the connection is stored as a localized
                // illegal-password-character error, with the original as inner exception.
                Error = new ArgumentException(Languages.Language.GetLang("LANG_THE_PASSWORD_CONTAINS_ILLEGAL_CHARACTER"),
                    e);
                return false;
            }

            if (!OpenNpgsqlConnection()) return false;
            // The version is read only after a successful open; when the open fails, any earlier
            // value stays.
            postgreSqlVersion = GetPostgreSqlVersion();
            return true;
        }

        public bool ReConnect()
        {
            if (!OpenNpgsqlConnection()) return false;
            return true;
        }

        private bool OpenNpgsqlConnection()
        {
            // Only a closed connection that has a connection string is opened; otherwise this
            // returns false without setting Error.
            if (!CanConnect) return false;
            try
            {
                // Applies the Options change that SqlContextChanged held back while the connection
                // was open.
                if (pendingConnectionString != null)
                {
                    npgsqlConnection.ConnectionString = pendingConnectionString;
                    pendingConnectionString = null;
                }
                npgsqlConnection.Open();
                // Success is judged by the resulting state, not only by Open returning without an
                // exception.
                return npgsqlConnection.State == ConnectionState.Open;
            }
            catch (Exception e)
            {
                Error = e;
                return false;
            }
        }

        private bool CloseNpgsqlConnection()
        {
            // Counts as success when the connection is not open, including when there is no
            // connection at all.
            if (!Connected) return true;
            try
            {
                npgsqlConnection.Close();
                return npgsqlConnection.State == ConnectionState.Closed;
            }
            catch (Exception e)
            {
                Error = e;
                return false;
            }
        }

        private Version GetPostgreSqlVersion()
        {
            try
            {
                return npgsqlConnection.PostgreSqlVersion;
            }
            catch (Exception)
            {
                // 0.0 marks an unknown version so that Connect does not fail.
                return new Version(0, 0);
            }
        }

        private void SqlContextChanged(object sender, EventArgs e)
        {
            // There is nothing to update before the first Connect.
            if (npgsqlConnection == null) return;
            var options = NpgsqlOptionsFromSqlContext(sqlContextAccessor.Current);

            // A generic builder changes only the Options key and keeps the other settings as they
            // were written.
            var connectionBuilder = new DbConnectionStringBuilder { ConnectionString = npgsqlConnection.ConnectionString };
            connectionBuilder["Options"] = options;

            // Idle pooled connections opened under the current string, which still carry the old
            // options, are cleared.
            NpgsqlConnection.ClearPool(npgsqlConnection);

            // While the connection is not closed, the new string is stored, and
            // OpenNpgsqlConnection applies it before the next Open.
            if (npgsqlConnection.State != ConnectionState.Closed)
            {
                pendingConnectionString = connectionBuilder.ConnectionString;
                return;
            }
            npgsqlConnection.ConnectionString = connectionBuilder.ConnectionString;
            pendingConnectionString = null;
        }

        private string NpgsqlOptionsFromSqlContext(ISqlContext context)
        {
            // Example: work_mem=64MB and x="a b" become "-c work_mem=64MB -c x=a\ b"; blank values
            // are dropped, and values are formatted with the invariant culture.
            var options = from c in context.AdditionalParameters
                          let value = Convert.ToString(c.Value, System.Globalization.CultureInfo.InvariantCulture)
                          where !string.IsNullOrWhiteSpace(value)
                          select "-c " + c.Key + "=" + BackslashEscape(value);
            return string.Join(" ", options);
        }

        public string ServerEncoding
        {
            get
            {
                // Queried on first use and cached; any exception sets "UTF8", and that value is
                // cached too.
                if(string.IsNullOrEmpty(serverEncoding))
                {
                    try
                    {
                        var encodingCommand = new NpgsqlCommand("SHOW server_encoding", npgsqlConnection);
                        serverEncoding = (string) encodingCommand.ExecuteScalar();
                    }
                    catch(Exception)
                    {
                        serverEncoding = "UTF8";

                    }
                }
                return serverEncoding;
            }
        }

        /// <summary>
        /// Backslashes are escaped before spaces, so a\b c becomes a\\b\ c; in the other order, the
        /// backslashes added for spaces would be doubled.
        /// </summary>
        internal static string BackslashEscape(string org)
        {
            return org.Replace(@"\", @"\\").Replace(" ", @"\ ");
        }

        public void StartSavepoint(string name)
        {
            // Savepoints work only inside the transaction from BeginTransaction; without one, this
            // throws.
            if(transaction == null) throw new InvalidOperationException("Savepoints require active transactions");

            transaction.Savepoint(name);
        }

        public void RollbackSavepoint(string name)
        {
            if(transaction == null) throw new InvalidOperationException("Savepoints require active transactions");

            transaction.RollbackSavepoint(name);
        }
    }
}
