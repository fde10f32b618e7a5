/*
 * Wraps one Npgsql connection for the desktop client. Connect builds the connection string, opens
 * it and reads the server version; Disconnect closes it and clears its pool; BeginTransaction
 * reopens on demand and hands out one read-committed transaction at a time. Open, close and
 * connect failures are stored in Error and reported as false rather than thrown, while a failed
 * transaction start is stored and then thrown. The static Current slot holds the shared instance
 * and fires ConnectionChanged when it is replaced. A context change from the legacy accessor
 * rewrites the Options of the connection string and reopens, dropping any live transaction.
 */
using Frontend.Infrastructure.Notification;
using Infrastructure;
using Infrastructure.Data;
using Infrastructure.Helpers;
using Infrastructure.Threads;
using Languages;
using Npgsql;
using System;
using System.Data.Common;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Connection.Infrastructure
{
	public class SqlConnection : ISqlConnection, ISqlServerInfo
	{
		/// <summary>
		/// The Current setter fires this whenever a different instance is stored.
		/// </summary>
		public static WeakEvent ConnectionChanged { get; set; } = new WeakEvent();
		private static SqlConnection currentConnection;
		private readonly DisposableLock connectionLock;
		private readonly ISqlContextAccessor sqlContextAccessor;
		/// <summary>
		/// Guards the check-and-create in BeginTransactionInternal, so two threads cannot both
		/// begin a transaction on this connection.
		/// </summary>
		private readonly object initTransactionLock = new object();

		/// <summary>
		/// Cached result of ServerEncoding; it is filled on first read and then never refreshed.
		/// </summary>
		private string serverEncoding;
		private NpgsqlConnection npgsqlConnection;
		private Version postgreSqlVersion;
		/// <summary>
		/// The live transaction, or null. While it is set, ReleaseConnection will not close the
		/// connection.
		/// </summary>
		private SqlTransaction transaction;

		public SqlConnection()
		{
			var accessor = LegacySqlContextAccessor.Instance;
			// Subscribed for the lifetime of the instance; Dispose removes the handler.
			accessor.ContextChanged += SqlContextChanged;
			sqlContextAccessor = accessor;

			// Shared by Lock and LockAsync; executers hold it around each command.
			connectionLock = new DisposableLock();
		}

		public static SqlConnection Current
		{
			get => currentConnection;
			set
			{
				var previous = currentConnection;
				currentConnection = value;
				// Compares identity, so assigning the instance already stored, or null over null,
				// fires nothing.
				if (!ReferenceEquals(previous, value))
				{
					ConnectionChanged.Fire();
				}
			}
		}

		/// <summary>
		/// Set only after a successful Connect or ConnectAsync, and kept after Disconnect.
		/// </summary>
		Version ISqlServerInfo.ServerVersion => postgreSqlVersion ?? throw new InvalidOperationException("Connection has not been opened");

		public ISqlServerInfo ServerInfo => this;

		/// <summary>
		/// Connected and CanConnect both need a non-empty connection string. In states such as
		/// Connecting or Broken, both are false.
		/// </summary>
		public bool Connected => npgsqlConnection != null
			&& !string.IsNullOrEmpty(npgsqlConnection.ConnectionString)
			&& npgsqlConnection.State == System.Data.ConnectionState.Open;

		public bool CanConnect => npgsqlConnection != null
			&& !string.IsNullOrEmpty(npgsqlConnection.ConnectionString)
			&& npgsqlConnection.State == System.Data.ConnectionState.Closed;

		public Exception Error
		{
			get;
			private set;
		}

		/// <summary>
		/// Both read the current Npgsql connection, which is null until the first Connect.
		/// </summary>
		public string Host => npgsqlConnection.Host;

		public string Database => npgsqlConnection.Database;


		public static void DisconnectAll()
		{
			if (Current != null)
			{
				Current.Disconnect();
				Current.Dispose();
				Current = null;
			}
			// Runs even when no Current instance exists, so pooled physical connections are always
			// dropped.
			NpgsqlConnection.ClearAllPools();
		}

		public static async Task DisconnectAllAsync(CancellationToken cancellationToken = default)
		{
			if (Current != null)
			{
				await Current.DisconnectAsync(cancellationToken);
				Current.Dispose();
				Current = null;
			}
			NpgsqlConnection.ClearAllPools();
		}

		public DbCommand CreateCommand() => npgsqlConnection.CreateCommand();

		public ISqlTransaction BeginTransaction()
		{
			// ReConnect runs only when not connected. On failure, Error may hold a failure from an
			// earlier call if the open did not set a new one.
			if (!Connected && !ReConnect())
			{
				throw new SqlDisconnectException("The connection could not be established.", Error);
			}
			return BeginTransactionInternal();
		}

		public async Task<ISqlTransaction> BeginTransactionAsync(CancellationToken cancellationToken = default)
		{
			if (!Connected && !await ReconnectAsync(cancellationToken))
			{
				throw new SqlDisconnectException("The connection could not be established.", Error);
			}

			return BeginTransactionInternal();
		}

		public IDisposable Lock() => connectionLock.Lock();

		public Task<IDisposable> LockAsync(CancellationToken cancellationToken = default) => connectionLock.LockAsync(cancellationToken);

		public bool Connect(string applicationName, string username, SecureString password, string host, int port, string database)
		{
			var connectionStringBuilder = CreateConnectionString(applicationName, username, host, port, database);

			return Connect(connectionStringBuilder, password);
		}

		public Task<bool> ConnectAsync(string applicationName, string username, SecureString password, string host, int port, string database,
			CancellationToken cancellationToken = default)
		{
			var connectionStringBuilder = CreateConnectionString(applicationName, username, host, port, database);

			return ConnectAsync(connectionStringBuilder, password, cancellationToken);
		}

		public bool Disconnect()
		{
			if (npgsqlConnection == null)
			{
				return true;
			}
			if (!CloseConnection())
			{
				return false;
			}
			// With MaxPoolSize 1 and NoResetOnClose, Close returns the physical session to the
			// pool with its state intact. Clearing the pool drops it, so the next open starts
			// fresh.
			NpgsqlConnection.ClearPool(npgsqlConnection);
			return true;
		}

		public async Task<bool> DisconnectAsync(CancellationToken cancellationToken = default)
		{
			// The token is checked only here; the close step does not receive it.
			cancellationToken.ThrowIfCancellationRequested();
			if (npgsqlConnection == null)
			{
				return true;
			}
			if (!await CloseConnectionAsync())
			{
				return false;
			}
			NpgsqlConnection.ClearPool(npgsqlConnection);
			return true;
		}

		public bool Connect(DbConnectionStringBuilder connectionStringBuilder, SecureString pwd)
		{
			var newConnectionString = ConfigureConnectionString(connectionStringBuilder);
			// The old connection must close first. If it cannot, it is kept, Error holds the cause
			// and nothing new is built.
			if (!CloseConnection())
			{
				return false;
			}
			try
			{
				// The password is never put in the connection string: Npgsql calls the callback,
				// which converts the SecureString each time a password is needed. A parse failure
				// in the string surfaces as ArgumentException and is mapped to a localized
				// message.
				npgsqlConnection = new NpgsqlConnection
				{
					ConnectionString = newConnectionString.ConnectionString,
					ProvidePasswordCallback = (host, port, db, username) => PasswordHelper.ConvertToUnsecureString(pwd)
				};
			}
			catch (ArgumentException ex)
			{
				Error = new ArgumentException(Language.GetLang("LANG_THE_PASSWORD_CONTAINS_ILLEGAL_CHARACTER"), ex);
				return false;
			}
			if (!OpenConnection())
			{
				return false;
			}
			// This becomes 0.0 if the version cannot be read.
			postgreSqlVersion = GetPostgreSqlVersion();
			return true;
		}

		/// <summary>
		/// Same steps as Connect; only the open step receives the token.
		/// </summary>
		public async Task<bool> ConnectAsync(DbConnectionStringBuilder connectionStringBuilder, SecureString pwd, CancellationToken cancellationToken = default)
		{
			var builder = ConfigureConnectionString(connectionStringBuilder);
			if (!await CloseConnectionAsync())
			{
				return false;
			}
			try
			{
				npgsqlConnection = new NpgsqlConnection
				{
					ConnectionString = builder.ConnectionString,
					ProvidePasswordCallback = (host, port, db, username) => PasswordHelper.ConvertToUnsecureString(pwd)
				};
			}
			catch (ArgumentException ex)
			{
				Error = new ArgumentException(Language.GetLang("LANG_THE_PASSWORD_CONTAINS_ILLEGAL_CHARACTER"), ex);
				return false;
			}
			if (!await OpenConnectionAsync(cancellationToken))
			{
				return false;
			}
			postgreSqlVersion = GetPostgreSqlVersion();
			return true;
		}

		/// <summary>
		/// Reopens the existing instance with its existing string. Before any Connect, or in a
		/// Broken state, CanConnect is false and this returns false.
		/// </summary>
		public bool ReConnect() => OpenConnection();

		public Task<bool> ReconnectAsync(CancellationToken cancellationToken = default) => OpenConnectionAsync(cancellationToken);

		/// <summary>
		/// Every teardown drops the context handler first, so a discarded connection is not
		/// reopened by a later context change; dropping it twice is harmless.
		/// </summary>
		public void Dispose()
		{
			sqlContextAccessor.ContextChanged -= SqlContextChanged;
			ReleaseConnection();
		}

		/// <summary>
		/// Also what a transaction's completion callback calls: the connection stays in use, so
		/// its context handler stays.
		/// </summary>
		private void ReleaseConnection()
		{
			// Skips closing while a transaction is live; the transaction's completion callback
			// clears it and calls this again.
			if (transaction != null)
			{
				return;
			}
			npgsqlConnection?.Close();
		}

		/// <summary>
		/// Pools at most one physical connection and allows the pool to shrink to zero. An idle
		/// connection is pruned after 600 seconds, checked every 300.
		/// </summary>
		private static NpgsqlConnectionStringBuilder CreateConnectionString(string applicationName, string username, string host, int port, string database) => new NpgsqlConnectionStringBuilder()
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
			ConnectionIdleLifetime = 600,
			ConnectionPruningInterval = 300,
			IncludeErrorDetail = true,
			NoResetOnClose = true,
			CancellationTimeout = -1
		};

		private static NpgsqlConnectionStringBuilder ConfigureConnectionString(DbConnectionStringBuilder connectionStringBuilder)
		{
			// The cast throws for any builder that is not an NpgsqlConnectionStringBuilder. The
			// caller's builder is changed in place.
			var builder = (NpgsqlConnectionStringBuilder)connectionStringBuilder;

			if (GaltenixInfo.DebugBuild())
			{
				// Command timeout is 60 seconds when the debug-build check is true and 600 seconds
				// otherwise.
				builder.CommandTimeout = (int)TimeSpan.FromMinutes(1).TotalSeconds;
			}
			else
			{
				builder.CommandTimeout = (int)TimeSpan.FromMinutes(10).TotalSeconds;
			}

			return builder;
		}

		private SqlTransaction BeginTransactionInternal()
		{
			lock (initTransactionLock)
			{
				// A nested or concurrent begin receives the same live transaction, so all callers
				// share one unit of work.
				if (transaction != null)
				{
					return transaction;
				}
				try
				{
					var trans = npgsqlConnection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
					// The callback clears the field before ReleaseConnection, or that would see the
					// transaction and leave the connection open. It acts only while its own
					// transaction is the current one: a transaction dropped by SqlContextChanged
					// must not clear or close under the one begun after it.
					SqlTransaction created = null;
					created = transaction = new SqlTransaction(trans, () =>
					{
						if (!ReferenceEquals(transaction, created))
						{
							return;
						}
						transaction = null;
						ReleaseConnection();
					});
					return transaction;
				}
				catch (Exception ex)
				{
					// Error is recorded before throwing, so it matches the inner exception.
					Error = ex;
					throw new SqlTransactionException("The transaction could not be started.", ex);
				}
			}
		}

		private bool OpenConnection()
		{
			if (!CanConnect)
			{
				return false;
			}
			try
			{
				npgsqlConnection.Open();
				// Success is judged by the resulting state rather than by the absence of an
				// exception.
				return npgsqlConnection.State == System.Data.ConnectionState.Open;
			}
			catch (Exception ex)
			{
				Error = ex;
				return false;
			}
		}

		private async Task<bool> OpenConnectionAsync(CancellationToken cancellationToken)
		{
			if (!CanConnect)
			{
				return false;
			}
			try
			{
				await npgsqlConnection.OpenAsync(cancellationToken);
				return npgsqlConnection.State == System.Data.ConnectionState.Open;
			}
			catch (Exception ex)
			{
				Error = ex;
				return false;
			}
		}
		private bool CloseConnection()
		{
			// An already closed connection counts as success. Broken or Connecting states also
			// count as not Connected, so no close is attempted for them.
			if (!Connected)
			{
				return true;
			}
			try
			{
				npgsqlConnection.Close();
				return npgsqlConnection.State == System.Data.ConnectionState.Closed;
			}
			catch (Exception ex)
			{
				Error = ex;
				return false;
			}
		}

		private async Task<bool> CloseConnectionAsync()
		{
			if (!Connected)
			{
				return true;
			}
			try
			{
				await npgsqlConnection.CloseAsync();
				return npgsqlConnection.State == System.Data.ConnectionState.Closed;
			}
			catch (Exception ex)
			{
				Error = ex;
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
				// Falls back to 0.0 so that Connect can still succeed when the version cannot be
				// read.
				return new Version(0, 0);
			}
		}

		private void SqlContextChanged(object sender, EventArgs e)
		{
			if (npgsqlConnection == null)
			{
				// A change before the first Connect has nothing to reconfigure.
				return;
			}
			var options = NpgsqlOptionsFromSqlContext(sqlContextAccessor.Current);
			// Parses the current string and sets Options, replacing any earlier Options value.
			var connectionStringBuilder = new DbConnectionStringBuilder
			{
				ConnectionString = npgsqlConnection.ConnectionString,
				["Options"] = options
			};
			// The results of CloseConnection and OpenConnection are ignored here; failures land
			// only in Error. The string is swapped while closed, and the pool for the old session
			// is cleared, so reopening applies the new Options.
			CloseConnection();
			transaction = null;
			NpgsqlConnection.ClearPool(npgsqlConnection);
			npgsqlConnection.ConnectionString = connectionStringBuilder.ConnectionString;
			OpenConnection();
		}

		private string NpgsqlOptionsFromSqlContext(ISqlContext context)
		{
			// Each parameter becomes a server setting flag. For example, key work_mem with value
			// 64MB gives -c work_mem=64MB. Values that are empty or whitespace after
			// invariant-culture conversion are skipped, and an empty context gives an empty
			// string.
			var sqlParameters = context.AdditionalParameters
				.Select(c => new
				{
					c.Key,
					Value = Convert.ToString(c.Value, System.Globalization.CultureInfo.InvariantCulture)
				})
				.Where(c => !string.IsNullOrWhiteSpace(c.Value))
				.Select(c => "-c " + c.Key + "=" + Replace(c.Value));

			return string.Join(" ", sqlParameters);
		}
		#region Obsolete functions
		[Obsolete("Only use in Vulcan.")]
		public string ServerEncoding
		{
			get
			{
				// Any non-empty cached value is returned without a query. The query runs outside
				// the connection lock.
				if (!string.IsNullOrEmpty(serverEncoding))
				{
					return serverEncoding;
				}
				try
				{
					using var command = new NpgsqlCommand("SHOW server_encoding", npgsqlConnection);
					serverEncoding = (string)command.ExecuteScalar();
				}
				catch (Exception)
				{
					// The fallback is cached too, so a failed read is not retried.
					serverEncoding = "UTF8";
				}
				return serverEncoding;
			}
		}

		[Obsolete("Only use in Vulcan.")]
		public void StartSavepoint(string name)
		{
			// Savepoints only work inside the shared live transaction; without one this throws
			// InvalidOperationException.
			if (transaction == null)
			{
				throw new InvalidOperationException("Savepoints require active transactions");
			}
			transaction.Savepoint(name);
		}

		[Obsolete("Only use in Vulcan.")]
		public void RollbackSavepoint(string name)
		{
			if (transaction == null)
			{
				throw new InvalidOperationException("Savepoints require active transactions");
			}
			transaction.RollbackSavepoint(name);
		}

		internal static string Replace(string org)
		{
			// Backslashes are doubled before spaces are escaped; the reverse order would double
			// the backslash added before each space. For example, C:\a b becomes C:\\a\ b.
			return org.Replace("\\", "\\\\").Replace(" ", "\\ ");
		}
		#endregion

	}
}
