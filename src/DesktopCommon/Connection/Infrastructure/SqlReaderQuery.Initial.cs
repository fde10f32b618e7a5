/*
 * Runs commands through SqlQuery and returns the open DbDataReader inside a SqlReaderResult. The
 * caller reads rows through ExecuteReaderAction or ExecuteReaderActionAsync and disposes the
 * result to dispose the reader.
 */
namespace Desktop.Common.Connection.Infrastructure {
    using Frontend.Infrastructure.Data;
    using global::Infrastructure.Data;
    using Npgsql;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;
    using System.Threading.Tasks;

    internal sealed class SqlReaderQuery : SqlQuery<SqlReaderResult> {
        public SqlReaderQuery(ISqlConnection connection, ISqlQueryErrorHandler errorHandler)
            : base(connection, errorHandler) {
        }

        protected override SqlReaderResult CreateEmptyResult() => SqlReaderResult.Empty;

        protected override SqlReaderResult CreateErrorResult(DbException exception) => new SqlReaderResult(exception);

        /// <summary>
        /// The reader's RecordsAffected becomes the result's RowsAffected, raised to -1 if lower.
        /// </summary>
        protected override SqlReaderResult RunQuery(NpgsqlCommand command) =>
            new SqlReaderResult(command.ExecuteReader(CommandBehavior.Default));

        protected override async Task<SqlReaderResult> RunQueryAsync(NpgsqlCommand command, CancellationToken cancellationToken = default) =>
            new SqlReaderResult(await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false));
    }
}
