/*
 * Adapts an ISqlEnumerableResult to IQueryLegacyResult, forwarding cursor moves, field reads and
 * disposal to the wrapped result. An instance holds one of three states: a result, a non-query
 * success flag that a subclass sets through Init, or a SqlError without a result. Success falls
 * back through these states in that order. The wrapper keeps its own row counter for BOF and GoTop
 * alongside the wrapped result's cursor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Infrastructure.Data;

namespace Torvoza.Galtenix.Library
{
    /// <summary>
    /// Wraps query results so the new query execution interface
    /// can be used to run queries, but results uses the old interface
    /// </summary>
    public class QueryLegacyResult : IEnumerable<DataRow>, IQueryLegacyResult
    {
        private ISqlEnumerableResult result;
        /// <summary>
        /// Set only through the protected Init, by subclasses built with the parameterless
        /// constructor.
        /// </summary>
        private bool? noneQuerySuccess;

        protected QueryLegacyResult()
        {
        }

        protected void Init(ISqlEnumerableResult result)
        {
            this.result = result;
        }

        protected void Init(bool noneQuerySuccess)
        {
            this.noneQuerySuccess = noneQuerySuccess;
        }

        public QueryLegacyResult(ISqlEnumerableResult result)
        {
            this.result = result;
        }

        /// <summary>
        /// Leaves result null. Of the members here, only Success, FCount, BOF, GoTop, Close and
        /// Dispose handle that state without dereferencing result.
        /// </summary>
        public QueryLegacyResult(SqlError error)
        {
            ErrorDescription = error;
        }

        public void Close()
        {
            if (result is ICloseSqlResult close)
            {
                close.Close();
            }
        }

        public double FieldGetDoubleByName(string name)
        {
            return DBUtil.ToDouble(FieldGetObjectByName(name));
        }

        public decimal FieldGetDecimal(int col)
        {
            return DBUtil.ToDecimal(FieldGetObject(col));
        }

        public decimal FieldGetDecimalByName(string name)
        {
            return DBUtil.ToDecimal(FieldGetObjectByName(name));
        }

        /// <summary>
        /// Zero when there is no result or no row. Otherwise it is the column count of the table
        /// behind the first yielded row, so an empty result reports zero columns even if its table
        /// defines some.
        /// </summary>
        public int FCount =>
            result == null || !result.Any()
                ? default(int)
                : result.First().Table.Columns.Count;

        /// <summary>
        /// col is one-based, and the table is reached through a row, so the result must yield at
        /// least one row.
        /// </summary>
        public string FieldName(int col)
        {
            return result.First().Table.Columns[col - 1].ColumnName;
        }

        public bool BOF => CurrentRowPosition == 0;

        public SqlError ErrorDescription { get; private set; }

        /// <summary>
        /// Moves back by this wrapper's own count: after Skip(3) it calls result.Skip(-3) and
        /// resets the counter to 0. Cursor moves made directly on the wrapped result are not
        /// counted.
        /// </summary>
        public void GoTop()
        {
            result?.Skip(-CurrentRowPosition);
            CurrentRowPosition = 0;
        }

        public DataTable GetResultTable()
        {
            // The table is reached through a row, so an empty result makes First throw before the
            // ApplicationException branch can apply.
            return result?.First().Table ?? throw new ApplicationException("Can't get result table, result was not set.");
        }

        public int RowCount => result.RowCount;

        public bool EOF => result.EOF;

        /// <summary>
        /// A result's Success wins. With no result, a subclass's Init(true) gives true, and an
        /// instance holding only a SqlError gives false.
        /// </summary>
        public bool Success => result?.Success ?? noneQuerySuccess ?? default;

        public DbException Error => result.Error;

        protected int CurrentRowPosition { get; private set; }

        public void Dispose()
        {
            result?.Dispose();
        }

        public byte[] FieldGetBinaryByName(string name)
        {
            return result.FieldGetBinaryByName(name);
        }

        public bool FieldGetBoolByName(string name)
        {
            return result.FieldGetBoolByName(name);
        }

        public DateTime FieldGetDateTimeByName(string name)
        {
            return result.FieldGetDateTimeByName(name);
        }

        public int FieldGetInt(int colIndex)
        {
            return result.FieldGetInt(colIndex);
        }

        public int FieldGetIntByName(string name)
        {
            return result.FieldGetIntByName(name);
        }

        public object FieldGetObject(int colIndex)
        {
            return result.FieldGetObject(colIndex);
        }

        public object FieldGetObjectByName(string name)
        {
            return result.FieldGetObjectByName(name);
        }

        public string FieldGetStringByName(string name)
        {
            return result.FieldGetStringByName(name);
        }

        public void Skip(int rowsToSkip)
        {
            // Updates both cursors so that BOF and GoTop stay in step with the wrapped result.
            CurrentRowPosition += rowsToSkip;
            result.Skip(rowsToSkip);
        }

        public IEnumerator<DataRow> GetEnumerator()
        {
            return result.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable) result).GetEnumerator();
        }
    }
}
