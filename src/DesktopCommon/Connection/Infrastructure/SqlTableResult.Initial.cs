/*
 * Forward-only cursor over a fully loaded DataTable. One position counter is shared by the Field*
 * readers, Skip and the enumerator. Reads throw InvalidOperationException once the cursor reaches
 * RowCount, and typed readers fall back to defaults when the stored value has a different type.
 */
namespace Desktop.Common.Connection.Infrastructure {
    using Frontend.Infrastructure.Data;
    using global::Infrastructure;
    using global::Infrastructure.Data;
    using global::Infrastructure.Extensions;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;


    internal sealed class SqlTableResult : SqlResult, ISqlEnumerableResult {
        [NotNull]
        private readonly DataTable table;

        /// <summary>
        /// Zero-based index of the current row; it starts at 0 and only Skip moves it.
        /// </summary>
        private int currentRowPosition;

        /// <summary>
        /// One instance shared by all callers; with no rows, EOF is true from the start.
        /// </summary>
        public static SqlTableResult Empty { get; } = new SqlTableResult(new DataTable());

        public SqlTableResult(DataTable dataTable) :
            base(-1) {
            dataTable.ThrowIfNull(nameof(dataTable));

            table = dataTable;
        }

        public SqlTableResult(DbException exception) : base(exception) {
            this.table = new DataTable();
        }

        /// <summary>
        /// For a table with 3 rows, EOF becomes true after three Skip(1) calls.
        /// </summary>
        public bool EOF => RowCount == currentRowPosition;

        public int RowCount => table.Rows.Count;

        public void Skip(int n) => currentRowPosition += n;

        public byte[] FieldGetBinaryByName(string name) {
            // Any value that is not a byte[], DBNull included, gives an empty array.
            return FieldGetObjectByName(name) is byte[] binaryData ? binaryData : Array.Empty<byte>();
        }

        public bool FieldGetBoolByName(string name) => DBUtil.ToBool(FieldGetObjectByName(name));

        public object FieldGetObjectByName(string name) {
            if (EOF) {
                throw new InvalidOperationException("Data table has no more rows.");
            }

            return table.Rows[currentRowPosition][name];
        }

        public DateTime FieldGetDateTimeByName(string name) {
            if (FieldGetObjectByName(name) is DateTime dateTime) {
                return dateTime;
            }

            // Any value that is not a DateTime, DBNull included, gives DateTime.MinValue.
            return DateTime.MinValue;
        }

        public double FieldGetDoubleByName(string name) => DBUtil.ToDouble(FieldGetObjectByName(name));

        public int FieldGetInt(int columnIndex) => DBUtil.ToInt(FieldGetObject(columnIndex));

        public int FieldGetIntByName(string name) => DBUtil.ToInt(FieldGetObjectByName(name));

        public object FieldGetObject(int columnIndex) {
            if (EOF) {
                throw new InvalidOperationException("Data table has no more rows.");
            }

            // columnIndex is 1-based, so FieldGetInt(1) reads the first column, index 0.
            return table.Rows[currentRowPosition][columnIndex - 1];
        }

        public string FieldGetStringByName(string name) => DBUtil.FromDbString(FieldGetObjectByName(name));

        public void Dispose() => table.Dispose();

        public IEnumerator<DataRow> GetEnumerator() {
            // Enumeration advances the shared cursor, so rows it passes are consumed; a second
            // enumeration, or one started after Skip, yields only the remaining rows.
            while (!EOF) {
                yield return table.Rows[currentRowPosition];
                Skip(1);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
