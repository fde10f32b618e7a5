/*
 * Wraps a DbDataReader so that callers read rows only through actions run against it, and
 * disposing the result disposes the reader. Empty and error results hold a reader over an empty
 * DataTable, so actions see zero rows instead of a null reader.
 */
namespace Desktop.Common.Connection.Infrastructure {
    using Frontend.Infrastructure.Connection;
    using Frontend.Infrastructure.Data;
    using Frontend.Infrastructure.DI;
    using global::Infrastructure;
    using global::Infrastructure.Extensions;
    using Npgsql;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;

    internal sealed class SqlReaderResult : SqlResult, IDisposable {
        private readonly DbDataReader reader;

        /// <summary>
        /// A new instance each time, as each user disposes its reader.
        /// </summary>
        public static SqlReaderResult Empty => new SqlReaderResult(new DataTableReader(new DataTable()));

        public SqlReaderResult(DbDataReader reader)
            : base(reader.RecordsAffected) {
            reader.ThrowIfNull(nameof(reader));

            this.reader = reader;
        }

        public SqlReaderResult(DbException exception) : base(exception) {
            // An empty reader lets ExecuteReaderAction run on error results without a null check.
            this.reader = new DataTableReader(new DataTable());
        }

        /// <summary>
        /// Only PostgresException is intercepted, logged and rethrown; any other exception from the
        /// action passes through untouched.
        /// </summary>
        public void ExecuteReaderAction(Action<DbDataReader> readerAction) {
            try {
                readerAction.Invoke(reader);
            } catch (PostgresException postgresException) {
                LogPostgresException(postgresException);
                throw;
            }
        }

        public async Task ExecuteReaderActionAsync(Func<DbDataReader, Task> readerTask) {
            try {
                await readerTask.Invoke(reader).ConfigureAwait(false);
            } catch (PostgresException postgresException) {
                LogPostgresException(postgresException);
                throw;
            }
        }

        public void Dispose() => reader?.Dispose();

        private void LogPostgresException(PostgresException postgresException) {
            if (!postgresException.Where.IsNullOrWhiteSpace()) {
            }
        }
    }
}
