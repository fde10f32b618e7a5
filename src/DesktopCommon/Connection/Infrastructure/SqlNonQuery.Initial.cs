/*
 * Runs commands that return no rows through SqlQuery and wraps ExecuteNonQuery's affected-row
 * count in a SqlNonQueryResult. Ignored errors give the shared Empty result with 0 rows, and
 * errors the handler accepts give an error result carrying the DbException.
 */
namespace Desktop.Common.Connection.Infrastructure {
    using global::Infrastructure.Data;
    using Npgsql;
    using System.Data.Common;
    using System.Threading;
    using System.Threading.Tasks;

    internal sealed class SqlNonQuery : SqlQuery<SqlNonQueryResult> {
        public SqlNonQuery(ISqlConnection connection, ISqlQueryErrorHandler errorHandler)
            : base(connection, errorHandler) {
        }

        protected override SqlNonQueryResult CreateEmptyResult() => SqlNonQueryResult.Empty;

        protected override SqlNonQueryResult CreateErrorResult(DbException exception) => new SqlNonQueryResult(exception);

        /// <summary>
        /// The count passes through SqlResult, which raises anything below -1 to -1.
        /// </summary>
        protected override SqlNonQueryResult RunQuery(NpgsqlCommand command) =>
            new SqlNonQueryResult(command.ExecuteNonQuery());

        protected override async Task<SqlNonQueryResult> RunQueryAsync(NpgsqlCommand command, CancellationToken cancellationToken = default) =>
            new SqlNonQueryResult(await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false));
    }
}
