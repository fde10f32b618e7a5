/*
 * Adapts an NpgsqlException to ISqlExceptionInfoProvider, so SqlExceptionHandler can classify
 * PostgreSQL errors through the shared interface. Message, base message, detail and code are read
 * from the wrapped exception on each access rather than copied, and ToString defers to the
 * exception itself.
 */
using Infrastructure.Data;
using Infrastructure.ORM.Attribute;
using Infrastructure.Util;

using Npgsql;

namespace Torvoza.Galtenix.SQL
{
    internal class NpgsqlSqlExceptionInfoProvider : ISqlExceptionInfoProvider
    {
        private readonly NpgsqlException npgsqlException;

        public NpgsqlSqlExceptionInfoProvider(NpgsqlException npgsqlException)
        {
            this.npgsqlException = npgsqlException;
        }

        #region Implementation of ISqlExceptionInfoProvider

        public string Message { get { return npgsqlException.Message; } }
        public string BaseMessage { get { return npgsqlException.BaseMessage; } }
        public string Detail { get { return npgsqlException.Detail; } }
        public string Code { get { return npgsqlException.Code; } }

        public override string ToString() { return npgsqlException.ToString(); }

        #endregion
    }
}
