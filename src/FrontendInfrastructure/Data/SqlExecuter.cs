/*
 * Routes every SQL call either to a proxy write executer or to a direct connection executer,
 * choosing again on each call. GetExecuter reads the proxy option, sets the kill switch to match
 * the chosen route and asks the matching factory for an executer. Each public method then forwards
 * its arguments unchanged. The async methods wrap the forwarded call in Task.Run, so the option
 * check, the factory call and the executer's synchronous start all run on a thread-pool thread.
 */
using Torvoza.Galtenix.SQL;
using Frontend.Infrastructure.Data.SqlProxy;
using Frontend.Infrastructure.Options;
using Infrastructure.Data;
using System;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Data
{
    public class SqlExecuter : ISqlExecuter
    {
        /// <summary>
        /// These are factories rather than instances, so an executer is requested for each call and
        /// the route can change between calls.
        /// </summary>
        private readonly Func<SqlConnectionExecuter> sqlConnectionExecuterFactory;
        private readonly Func<SqlProxyWriteExecuter> sqlProxyExecuterFactory;

        public SqlExecuter(Func<SqlConnectionExecuter> sqlConnectionExecuterFactory,
            Func<SqlProxyWriteExecuter> sqlProxyExecuterFactory)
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
            // Task.Run with a Task-returning lambda unwraps to the inner task. The token given to
            // Task.Run only stops the lambda from starting if it is already cancelled; after that,
            // cancellation relies on the token handed to the executer.
            return Task.Run(() => GetExecuter().GetServerInfoAsync(cancellationToken), cancellationToken);
        }

        public object ExecuteScalar(string command, IParamDictionary parameters)
        {
            return GetExecuter().ExecuteScalar(command, parameters);

        }

        public Task<object> ExecuteScalarAsync(string command, IParamDictionary parameters, CancellationToken cancellationToken = default)
        {
            return Task.Run(() =>
                    GetExecuter().ExecuteScalarAsync(command, parameters, cancellationToken), cancellationToken);
        }

        public bool ExecuteToReader(string command, Action<DbDataReader> readDataAction, IParamDictionary parameters)
        {
            return GetExecuter().ExecuteToReader(command, readDataAction, parameters);
        }

        public Task<bool> ExecuteToReaderAsync(string command, Func<DbDataReader, Task> readDataTaskFactory, IParamDictionary parameters,
            CancellationToken cancellationToken = default)
        {
            return Task.Run(() =>
                GetExecuter().ExecuteToReaderAsync(command, readDataTaskFactory, parameters, cancellationToken), cancellationToken);
        }

        public ISqlEnumerableResult ExecuteQuery(string command, IParamDictionary parameters)
        {
            return GetExecuter().ExecuteQuery(command, parameters);
        }

        public Task<ISqlEnumerableResult> ExecuteQueryAsync(string command, IParamDictionary parameters,
            CancellationToken cancellationToken = default)
        {
            return Task.Run(() => GetExecuter().ExecuteQueryAsync(command, parameters, cancellationToken), cancellationToken);
        }

        public bool ExecuteNonQuery(string command, IParamDictionary parameters)
        {
            return GetExecuter().ExecuteNonQuery(command, parameters);
        }

        public Task<bool> ExecuteNonQueryAsync(string command, IParamDictionary parameters,
            CancellationToken cancellationToken = default)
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

        /// <summary>
        /// The kill switch is set on every call, true for the proxy route and false for the direct
        /// one, so it reflects the route last chosen by any caller.
        /// </summary>
        private ISqlExecuter GetExecuter()
        {
            if (SqlProxyServerOptions.IsSqlProxyEnabled())
            {
                SqlKillSwitch.SetKillSwitch(true);
                return sqlProxyExecuterFactory();
            }

            SqlKillSwitch.SetKillSwitch(false);
            return sqlConnectionExecuterFactory();
        }
    }
}
