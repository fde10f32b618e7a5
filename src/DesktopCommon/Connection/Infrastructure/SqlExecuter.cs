/*
 * Chooses, on every call, between the SQL proxy executer and the direct connection executer, then
 * forwards the call unchanged. The choice reads the proxy option each time and sets the static
 * kill switch to match. Async calls run on the thread pool through Task.Run, which unwraps the
 * inner task.
 */
using Frontend.Infrastructure.Data.SqlProxy;
using Frontend.Infrastructure.Options;
using Infrastructure.Data;
using System;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Connection.Infrastructure
{
	public class SqlExecuter : ISqlExecuter, ISqlReadExecuter
	{
		private readonly Func<SqlConnectionExecuter> sqlConnectionExecuterFactory;
		private readonly Func<SqlProxyWriteExecuter> sqlProxyExecuterFactory;

		public SqlExecuter(Func<SqlConnectionExecuter> sqlConnectionExecuterFactory, Func<SqlProxyWriteExecuter> sqlProxyExecuterFactory)
		{
			this.sqlConnectionExecuterFactory = sqlConnectionExecuterFactory;
			this.sqlProxyExecuterFactory = sqlProxyExecuterFactory;
		}

		public ISqlServerInfo GetServerInfo()
		{
			return GetExecuter().GetServerInfo();
		}

		public Task<ISqlServerInfo> GetServerInfoAsync(CancellationToken cancellationToken = default)
		{
			// If the token is already cancelled, Task.Run never starts the delegate and the
			// returned task is cancelled. The same token also reaches the inner call.
			return Task.Run(() => GetExecuter().GetServerInfoAsync(cancellationToken), cancellationToken);
		}

		public object ExecuteScalar(string command, IParamDictionary parameters)
		{
			return GetExecuter().ExecuteScalar(command, parameters);
		}

		public Task<object> ExecuteScalarAsync(string command, IParamDictionary parameters, CancellationToken cancellationToken = default)
		{
			return Task.Run(() => GetExecuter().ExecuteScalarAsync(command, parameters, cancellationToken), cancellationToken);
		}

		public bool ExecuteToReader(string command, Action<DbDataReader> readDataAction, IParamDictionary parameters)
		{
			return GetExecuter().ExecuteToReader(command, readDataAction, parameters);
		}

		public Task<bool> ExecuteToReaderAsync(string command, Func<DbDataReader, Task> readDataTaskFactory, IParamDictionary parameters, CancellationToken cancellationToken = default)
		{
			return Task.Run(() => GetExecuter().ExecuteToReaderAsync(command, readDataTaskFactory, parameters, cancellationToken), cancellationToken);
		}

		public ISqlEnumerableResult ExecuteQuery(string command, IParamDictionary parameters)
		{
			return GetExecuter().ExecuteQuery(command, parameters);
		}

		public Task<ISqlEnumerableResult> ExecuteQueryAsync(string command, IParamDictionary parameters, CancellationToken cancellationToken = default)
		{
			return Task.Run(() => GetExecuter().ExecuteQueryAsync(command, parameters, cancellationToken), cancellationToken);
		}

		public bool ExecuteNonQuery(string command, IParamDictionary parameters)
		{
			return GetExecuter().ExecuteNonQuery(command, parameters);
		}

		public Task<bool> ExecuteNonQueryAsync(string command, IParamDictionary parameters, CancellationToken cancellationToken = default)
		{
			return Task.Run(() => GetExecuter().ExecuteNonQueryAsync(command, parameters, cancellationToken), cancellationToken);
		}

		public ISqlTransaction BeginTransaction()
		{
			return GetExecuter().BeginTransaction();
		}

		public Task<ISqlTransaction> BeginTransactionAsync(CancellationToken cancellationToken = default)
		{
			return Task.Run(() => GetExecuter().BeginTransactionAsync(cancellationToken), cancellationToken);
		}

		private ISqlExecuter GetExecuter()
		{
			// The kill switch is a process-wide static, so the most recent call's choice applies
			// everywhere.
			if (SqlProxyServerOptions.IsSqlProxyEnabled())
			{
				SqlKillSwitch.SetKillSwitch();
				return sqlProxyExecuterFactory();
			}
			SqlKillSwitch.SetKillSwitch(false);
			return sqlConnectionExecuterFactory();
		}
	}
}
