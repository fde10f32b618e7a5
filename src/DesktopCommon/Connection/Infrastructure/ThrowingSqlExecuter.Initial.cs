namespace Desktop.Common.Connection.Infrastructure {
    using Frontend.Infrastructure.Data.SqlProxy;
    using Frontend.WPF.Services;
    using global::Infrastructure.Data;
    using System;

    /// <summary>
    /// The executer for callers that want exceptions: its error handler is in Throw mode, so
    /// database errors are never swallowed.
    /// </summary>
    public class ThrowingSqlExecuter : SqlExecuter, IThrowingSqlExecuter {
        public ThrowingSqlExecuter(Func<ISqlConnection> connectionFactory, ThrowingSqlQueryErrorHandler errorHandler, Func<SqlProxyWriteExecuter> sqlProxyExecuterFactory)
            : base(() => new SqlConnectionExecuter(connectionFactory, errorHandler), sqlProxyExecuterFactory) {
        }
    }
}
