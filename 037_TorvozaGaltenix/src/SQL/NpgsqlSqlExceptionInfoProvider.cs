using Infrastructure.Data;
using Infrastructure.ORM.Attribute;
using Infrastructure.Util;

using Npgsql;

namespace Torvoza.Galtenix.SQL
{
    /// <summary>
    /// Exposes an NpgsqlException through ISqlExceptionInfoProvider by reading straight through to
    /// it. Code is the SQLSTATE that SqlExceptionHandler matches against.
    /// </summary>
    internal class NpgsqlSqlExceptionInfoProvider : ISqlExceptionInfoProvider
    {
        private readonly NpgsqlException ngpEx;

        public NpgsqlSqlExceptionInfoProvider(NpgsqlException ngpEx)
        {
            this.ngpEx = ngpEx;
        }

        #region Implementation of ISqlExceptionInfoProvider

        public string Message { get { return ngpEx.Message; } }
        public string BaseMessage { get { return ngpEx.BaseMessage; } }
        public string Detail { get { return ngpEx.Detail; } }
        public string Code { get { return ngpEx.Code; } }

        public override string ToString() { return ngpEx.ToString(); }

        #endregion
    }
}
