/*
 * Non-query outcome holding either an affected-row count or a DbException; Empty is one shared
 * instance with 0 rows.
 */
namespace Desktop.Common.Connection.Infrastructure {
    using System.Data.Common;

    internal sealed class SqlNonQueryResult : SqlResult {
        public SqlNonQueryResult(int rowsAffected)
            : base(rowsAffected) {
        }

        public SqlNonQueryResult(DbException exception) : base(exception) {
        }

        public static SqlNonQueryResult Empty { get; } = new SqlNonQueryResult(0);
    }
}
