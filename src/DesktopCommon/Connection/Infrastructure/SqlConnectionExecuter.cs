/*
 * Runs SQL against a connection taken from a factory on each call. It holds that connection's lock
 * for the whole call, so commands on one connection do not interleave. Each query kind is handed
 * to its own query class, built with the shared error handler, which decides how failures surface.
 * The scalar methods are built on the reader methods. Transactions are begun without taking the
 * lock and are wrapped in TransactionHolder.
 */
using Infrastructure.Data;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Connection.Infrastructure
{
	public class SqlConnectionExecuter : ISqlExecuter, ISqlReadExecuter
	{
		/// <summary>
		/// Called once per operation. It may return the same instance each time, as
		/// SqlExecuterWithConnection does.
		/// </summary>
		private readonly Func<ISqlConnection> connectionFactory;

		public SqlConnectionExecuter(Func<ISqlConnection> connectionFactory, ISqlQueryErrorHandler errorHandler)
		{
			this.connectionFactory = connectionFactory;
			ErrorHandler = errorHandler;
		}

		protected internal ISqlQueryErrorHandler ErrorHandler { get; }

		public ISqlServerInfo GetServerInfo()
		{
			var sqlConnection = connectionFactory();
			using (sqlConnection.Lock())
			{
				return sqlConnection.ServerInfo;
			}
		}

		public async Task<ISqlServerInfo> GetServerInfoAsync(CancellationToken cancellationToken = default)
		{
			var sqlConnection = connectionFactory();
			using (await sqlConnection.LockAsync(cancellationToken))
			{
				// Only reads a property under the lock; no I/O happens here.
				return await Task.FromResult(sqlConnection.ServerInfo);
			}
		}

		public ISqlEnumerableResult ExecuteQuery(string command, IParamDictionary parameters)
		{
			var sqlConnection = connectionFactory();
			using (sqlConnection.Lock())
			{
				var query = new SqlTableQuery(sqlConnection, ErrorHandler);
				return query.ExecuteQuery(command, parameters);
			}
		}

		public async Task<ISqlEnumerableResult> ExecuteQueryAsync(string command, IParamDictionary parameters, CancellationToken cancellationToken = default)
		{
			var sqlConnection = connectionFactory();
			using (await sqlConnection.LockAsync(cancellationToken))
			{
				var query = new SqlTableQuery(sqlConnection, ErrorHandler);
				return await query.ExecuteQueryAsync(command, parameters, cancellationToken);
			}
		}

		public bool ExecuteNonQuery(string command, IParamDictionary parameters)
		{
			var sqlConnection = connectionFactory();
			using (sqlConnection.Lock())
			{
				var query = new SqlNonQuery(sqlConnection, ErrorHandler);
				// Reports only the Success flag of the query result.
				return query.ExecuteQuery(command, parameters).Success;
			}
		}

		public async Task<bool> ExecuteNonQueryAsync(string command, IParamDictionary parameters, CancellationToken cancellationToken = default)
		{
			var sqlConnection = connectionFactory();
			using (await sqlConnection.LockAsync(cancellationToken))
			{
				var query = new SqlNonQuery(sqlConnection, ErrorHandler);
				return (await query.ExecuteQueryAsync(command, parameters, cancellationToken)).Success;
			}
		}

		public object ExecuteScalar(string command, IParamDictionary parameters)
		{
			object result = null;
			// Keeps the first column of the first row. With no rows the result stays null, and a
			// database NULL arrives as DBNull.Value.
			ExecuteToReader(command, reader =>
			{
				if (reader.HasRows && reader.Read())
				{
					result = reader[0];
				}
			}, parameters);

			return result;
		}

		public async Task<object> ExecuteScalarAsync(string command, IParamDictionary parameters, CancellationToken cancellationToken = default)
		{
			object result = null;
			await ExecuteToReaderAsync(command, async reader =>
			{
				if (reader.HasRows && await reader.ReadAsync(cancellationToken))
				{
					result = reader[0];
				}
			}, parameters, cancellationToken);

			return result;
		}

		public bool ExecuteToReader(string command, Action<System.Data.Common.DbDataReader> readAction, IParamDictionary parameters)
		{
			var sqlConnection = connectionFactory();
			using (sqlConnection.Lock())
			{
				var query = new SqlReaderQuery(sqlConnection, ErrorHandler);
				// The result is disposed after the read action, so the reader is usable only
				// inside the action.
				using (var result = query.ExecuteQuery(command, parameters))
				{
					result.ExecuteReaderAction(readAction);
					// Returns true whenever no exception escapes; failures either throw or are
					// handled by the error handler.
					return true;
				}
			}
		}

		public async Task<bool> ExecuteToReaderAsync(string command, Func<System.Data.Common.DbDataReader, Task> readDataTaskFactory, IParamDictionary parameters, CancellationToken cancellationToken = default)
		{
			var sqlConnection = connectionFactory();
			using (await sqlConnection.LockAsync(cancellationToken))
			{
				var query = new SqlReaderQuery(sqlConnection, ErrorHandler);
				using (var result = await query.ExecuteQueryAsync(command, parameters, cancellationToken))
				{
					await result.ExecuteReaderActionAsync(readDataTaskFactory);
					return true;
				}
			}
		}

		/// <summary>
		/// Does not take the lock. With SqlConnection, a begin while a transaction is live returns
		/// that same transaction.
		/// </summary>
		public ISqlTransaction BeginTransaction() => new TransactionHolder(connectionFactory().BeginTransaction());

		public async Task<ISqlTransaction> BeginTransactionAsync(CancellationToken cancellationToken = default) => new TransactionHolder(await connectionFactory().BeginTransactionAsync(cancellationToken));
	}
}
