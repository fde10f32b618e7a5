/*
 * Runs commands through SqlQuery and loads every returned row into a DataTable wrapped in a
 * SqlTableResult. The synchronous path fills the table with NpgsqlDataAdapter, and the async path
 * uses ExecuteReaderAsync with DataTable.Load. Either way RowsAffected is -1.
 */
namespace Desktop.Common.Connection.Infrastructure {
    using Frontend.Infrastructure.Data;
    using global::Infrastructure.Data;
    using Npgsql;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;
    using System.Threading.Tasks;

    internal sealed class SqlTableQuery : SqlQuery<SqlTableResult> {
        public SqlTableQuery(ISqlConnection connection, ISqlQueryErrorHandler errorHandler)
        : base(connection, errorHandler) {
        }

        protected override SqlTableResult CreateEmptyResult() => SqlTableResult.Empty;

        protected override SqlTableResult CreateErrorResult(DbException exception) => new SqlTableResult(exception);

        /// <summary>
        /// The adapter is disposed right after Fill; the filled DataTable is kept.
        /// </summary>
        protected override SqlTableResult RunQuery(NpgsqlCommand command) {
            var dataTable = new DataTable();
            using (var dataAdapter = new NpgsqlDataAdapter(command)) {
                dataAdapter.Fill(dataTable);
            }

            return new SqlTableResult(dataTable);
        }

        protected override async Task<SqlTableResult> RunQueryAsync(NpgsqlCommand command, CancellationToken cancellationToken = default) {
            var dataReader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
            var dataTable = new DataTable();
            dataTable.Load(dataReader);

            return new SqlTableResult(dataTable);
        }
    }
}
