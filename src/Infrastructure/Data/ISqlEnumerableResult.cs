using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Infrastructure.Data
{
    /// <summary>
    /// A buffered query result read as a forward cursor (the FieldGet* members read the current
    /// row, <see cref="Skip"/> moves on) or enumerated as rows.
    /// </summary>
    public interface ISqlEnumerableResult : IEnumerable<DataRow>, IDisposable
    {
        bool Success { get; }

        /// <summary>The database error, when <see cref="Success"/> is false.</summary>
        DbException Error { get; }

        int RowCount { get; }

        /// <summary>True once the cursor is past the last row.</summary>
        bool EOF { get; }

        void Skip(int rowsToSkip);

        object FieldGetObject(int colIndex);

        object FieldGetObjectByName(string name);

        int FieldGetInt(int colIndex);

        int FieldGetIntByName(string name);

        string FieldGetStringByName(string name);

        bool FieldGetBoolByName(string name);

        DateTime FieldGetDateTimeByName(string name);

        byte[] FieldGetBinaryByName(string name);
    }
}
