/*
 * Routes each SQL call either to the SQL proxy executer or to the direct-connection executer, and
 * decides again on every call from SqlProxyServerOptions. Each decision also sets QueryLegacy's
 * kill switch, so legacy query paths follow the same mode. The read-only members cast the chosen
 * executer to ISqlReadExecuter, so whichever executer is returned must implement that interface
 * too.
 */
using Frontend.Infrastructure.Data.SqlProxy;
using Frontend.Infrastructure.Options;
using Infrastructure.Data;
using Torvoza.Galtenix.Library;
using Npgsql;
using System;
using System.Data.Common;

namespace Torvoza.Galtenix.SQL
{
    public class SqlExecuter : ISqlExecuter, ISqlReadExecuter
    {
        private readonly Func<SqlConnectionExecuter> sqlConnectionExecuterFactory;
        private readonly Func<SqlProxyWriteExecuter> sqlProxyExecuterFactory;

        public SqlExecuter(
            Func<SqlConnectionExecuter> sqlConnectionExecuterFactory,
            Func<SqlProxyWriteExecuter> sqlProxyExecuterFactory)
        {
            this.sqlConnectionExecuterFactory = sqlConnectionExecuterFactory;
            this.sqlProxyExecuterFactory = sqlProxyExecuterFactory;
        }

        public ISqlServerInfo ServerInfo => ((ISqlReadExecuter)GetExecuter()).ServerInfo;

        public object ExecuteScalar(string command, IParamDictionary parameters)
        {
            // If the chosen executer does not implement ISqlReadExecuter, this cast throws
            // InvalidCastException.
            return ((ISqlReadExecuter)GetExecuter()).ExecuteScalar(command, parameters);
        }

        public bool ExecuteToReader(string command, Action<DbDataReader> readDataAction, IParamDictionary parameters)
        {
            return ((ISqlReadExecuter)GetExecuter()).ExecuteToReader(command, readDataAction, parameters);
        }

        public ISqlEnumerableResult ExecuteQuery(string command, IParamDictionary parameters)
        {
            return GetExecuter().ExecuteQuery(command, parameters);
        }

        public bool ExecuteNonQuery(string command, IParamDictionary parameters)
        {
            return GetExecuter().ExecuteNonQuery(command, parameters);
        }

        public ISqlTransaction BeginTransaction()
        {
            return GetExecuter().BeginTransaction();
        }

        /// <summary>
        /// A factory is called on every request, so consecutive calls are not guaranteed to get the
        /// same executer object.
        /// </summary>
        private ISqlExecuter GetExecuter()
        {
            if (SqlProxyServerOptions.IsSqlProxyEnabled())
            {
                // The switch is set on every call, even when the mode has not changed since the
                // last one.
                QueryLegacy.SetKillSwitch(true);
                return sqlProxyExecuterFactory();
            }
            else
            {
                QueryLegacy.SetKillSwitch(false);
                return sqlConnectionExecuterFactory();
            }
        }
    }
}
