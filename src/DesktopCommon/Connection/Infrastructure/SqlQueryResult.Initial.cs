/*
 * Stand-alone result holder, not derived from SqlResult. Each constructor sets Success and exactly
 * one payload, leaving the other payloads at 0 or null. Its failure type is NpgsqlException rather
 * than DbException.
 */
namespace Desktop.Common.Connection.Infrastructure {
    using Npgsql;
    using System.Data;
    using System.Data.Common;

    internal sealed class SqlQueryResult {
        public SqlQueryResult(DataTable queryResultTable) {
            Success      = true;
            ResultTable  = queryResultTable;
        }

        public SqlQueryResult(DbDataReader reader) {
            Success      = true;
            ResultReader = reader;
        }

        /// <summary>
        /// For example, SqlQueryResult(5) has Success true, AffectedRows 5, and a null ResultTable,
        /// ResultReader and Exception.
        /// </summary>
        public SqlQueryResult(int affectedRows) {
            Success      = true;
            AffectedRows = affectedRows;
        }

        public SqlQueryResult(NpgsqlException exc) {
            Success   = false;
            Exception = exc;
        }

        public bool            Success      { get; }
        public int             AffectedRows { get; }
        public DataTable       ResultTable  { get; }
        public DbDataReader    ResultReader { get; }
        public NpgsqlException Exception    { get; }
    }
}
