/*
 * Common outcome for query results: either success with an affected-row count or failure carrying
 * the DbException.
 */
namespace Desktop.Common.Connection.Infrastructure {
    using Frontend.Infrastructure.Data;
    using global::Infrastructure;
    using global::Infrastructure.Extensions;
    using System;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;

    internal abstract class SqlResult {
        protected SqlResult(int rowsAffected) {
            // Counts below -1 are raised to -1, so -5 becomes -1 while 3 stays 3. Error results
            // always report -1.
            RowsAffected = Math.Max(-1, rowsAffected);
            Success = true;
            Error = null;
        }

        protected SqlResult([DisallowNull] DbException exception) {
            exception.ThrowIfNull(nameof(exception));

            RowsAffected = -1;
            Success = false;
            Error = exception;
        }

        public int          RowsAffected { get; }
        public bool         Success      { get; }
        public DbException  Error        { get; }
    }
}
