/*
 * Presents a proxy query result, already held in memory as column metadata plus one value array
 * per row, through the standard DbDataReader API. The constructor orders the columns by ordinal,
 * Read moves a row cursor forward, and every value accessor checks the cursor and column index
 * before handing the stored value to the result object's GetAs for conversion. Name lookup is
 * case-insensitive and switches from a linear scan to a lazily built dictionary once there are ten
 * or more columns. There is one result set and the reader never reports itself closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Infrastructure;
using Infrastructure.Extensions;

namespace Frontend.Infrastructure.Data.SqlProxy;

internal class SqlProxyDbDataReader : DbDataReader
{
    /// <summary>
    /// Kept for its GetAs conversions; every value returned by the reader passes through it.
    /// </summary>
    private readonly SqlExecuteResultProxy queryResult;
    /// <summary>
    /// Sorted by ordinal in the constructor, so the array index is what the bounds checks and
    /// GetValue treat as the column ordinal.
    /// </summary>
    private readonly SqlProxyDbColumn[] columns;
    private readonly IReadOnlyList<object[]> rows;
    /// <summary>
    /// Below this many columns name lookups scan the array; at ten or more the dictionary is built
    /// and used.
    /// </summary>
    private const int NameOrdinalCacheLimit = 10;
    /// <summary>
    /// Shared by both lookup paths so they agree: "ID" and "id" name the same column.
    /// </summary>
    private static readonly IEqualityComparer<string> ColumnNameComparer = StringComparer.OrdinalIgnoreCase;

    /// <summary>
    /// Built on the first name lookup that reaches the dictionary path, and only then.
    /// </summary>
    private readonly Lazy<IReadOnlyDictionary<string, int>> nameOrdinalCache;

    /// <summary>
    /// Starts before the first row, so any value access before the first Read throws "No data read
    /// yet".
    /// </summary>
    private int currentRow = -1;

    public SqlProxyDbDataReader(SqlExecuteResultProxy queryResult)
    {
        this.queryResult = queryResult;
        // Missing column or row lists become empty, giving a reader with FieldCount 0 and no rows
        // instead of a null reference failure.
        var cols = (queryResult.Columns ?? Enumerable.Empty<SqlColumnInfoDto>())
			.OrderBy(column => column.Ordinal)
			.Select(column => new SqlProxyDbColumn(column));

        columns = cols.ToArray();
        nameOrdinalCache = new(() => CreateNameOrdinalCache());
        rows = (queryResult.Rows ?? Enumerable.Empty<object[]>()).AsReadOnly();
    }

    public override int Depth => 0;
    public override int FieldCount => columns.Length;
    /// <summary>
    /// Counts stored rows regardless of cursor position, so it stays true after Read has passed the
    /// end.
    /// </summary>
    public override bool HasRows => rows.Any();
    /// <summary>
    /// The data is fully in memory, so there is no connection to close and no affected-row count;
    /// -1 is the DbDataReader value for not applicable.
    /// </summary>
    public override bool IsClosed => false;
    public override int RecordsAffected => -1;

    /// <summary>
    /// Both indexers return converted values through GetValue; the name form also throws
    /// IndexOutOfRangeException for an unknown name via GetOrdinal.
    /// </summary>
    public override object this[int ordinal] => GetValue(ordinal);
    public override object this[string name] => GetValue(GetOrdinal(name));

    public override DataTable GetSchemaTable()
    {
        // A result with no columns has no schema, so callers get null rather than an empty table.
        if (this.FieldCount == 0)
        {
            return null;
        }

        var schema = new DataTable("SchemaTable");
        schema.Columns.Add("ColumnName", typeof(string));
        schema.Columns.Add("ColumnOrdinal", typeof(int));
        schema.Columns.Add("ColumnSize", typeof(int));
        schema.Columns.Add("NumericPrecision", typeof(int));
        schema.Columns.Add("NumericScale", typeof(int));
        schema.Columns.Add("IsUnique", typeof(bool));
        schema.Columns.Add("IsKey", typeof(bool));
        schema.Columns.Add("BaseServerName", typeof(string));
        schema.Columns.Add("BaseCatalogName", typeof(string));
        schema.Columns.Add("BaseColumnName", typeof(string));
        schema.Columns.Add("BaseSchemaName", typeof(string));
        schema.Columns.Add("BaseTableName", typeof(string));
        schema.Columns.Add("DataType", typeof(Type));
        schema.Columns.Add("AllowDBNull", typeof(bool));
        schema.Columns.Add("ProviderType", typeof(int));
        schema.Columns.Add("IsAliased", typeof(bool));
        schema.Columns.Add("IsExpression", typeof(bool));
        schema.Columns.Add("IsIdentity", typeof(bool));
        schema.Columns.Add("IsAutoIncrement", typeof(bool));
        schema.Columns.Add("IsRowVersion", typeof(bool));
        schema.Columns.Add("IsHidden", typeof(bool));
        schema.Columns.Add("IsLong", typeof(bool));
        schema.Columns.Add("IsReadOnly", typeof(bool));
        schema.Columns.Add("ProviderSpecificDataType", typeof(Type));
        schema.Columns.Add("DataTypeName", typeof(string));

        foreach (var column in columns)
        {
            var schemaRow = schema.NewRow();
            schemaRow["ColumnName"] = column.ColumnName;
            // Missing metadata falls back to -1 for ordinal and size, 0 for precision and scale,
            // and false for the flags below.
            schemaRow["ColumnOrdinal"] = column.ColumnOrdinal ?? -1;
            schemaRow["ColumnSize"] = column.ColumnSize ?? -1;
            schemaRow["NumericPrecision"] = column.NumericPrecision ?? 0;
            schemaRow["NumericScale"] = column.NumericScale ?? 0;
            schemaRow["IsUnique"] = column.IsUnique ?? false;
            schemaRow["IsKey"] = column.IsKey ?? false;
            schemaRow["BaseServerName"] = string.Empty;
            schemaRow["BaseCatalogName"] = column.BaseCatalogName;
            schemaRow["BaseColumnName"] = column.BaseColumnName;
            schemaRow["BaseSchemaName"] = column.BaseSchemaName;
            schemaRow["BaseTableName"] = column.BaseTableName;
            schemaRow["DataType"] = column.DataType;
            // Unlike the other flags, unknown nullability is stored as DBNull instead of being
            // defaulted to false.
            schemaRow["AllowDBNull"] = (object?)column.AllowDBNull ?? DBNull.Value;
            // Stores the TypeCode of the column's CLR type, for example TypeCode.Int32 for an int
            // column.
            schemaRow["ProviderType"] = (object?)Type.GetTypeCode(column.DataType) ?? DBNull.Value;
            schemaRow["IsAliased"] = column.IsAliased ?? false;
            schemaRow["IsExpression"] = column.IsExpression ?? false;
            schemaRow["IsIdentity"] = column.IsIdentity ?? false;
            schemaRow["IsAutoIncrement"] = column.IsAutoIncrement ?? false;
            schemaRow["IsRowVersion"] = false;
            schemaRow["IsHidden"] = column.IsHidden ?? false;
            schemaRow["IsLong"] = column.IsLong ?? false;
            schemaRow["DataTypeName"] = column.DataTypeName;
            schema.Rows.Add(schemaRow);
        }

        return schema;
    }

    public override IEnumerator GetEnumerator()
    {
        // DbEnumerator calls Read on this reader, so enumerating advances the same cursor used by
        // direct reads.
        return new DbEnumerator(this);
    }

    /// <summary>
    /// Each typed getter goes through the indexer, so it is bounds-checked and converted to the
    /// column type by GetValue, then converted again to the requested type by the result's GetAs.
    /// </summary>
    public override bool GetBoolean(int ordinal) => GetAs<bool>(ordinal);

    public override byte GetByte(int ordinal) => GetAs<byte>(ordinal);

    public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
    {
        // Values are held whole in memory and chunked reads are not offered; GetBytes and GetChars
        // always throw.
        throw new NotSupportedException("Reading byte buffer not supported");
    }

    public override char GetChar(int ordinal) => GetAs<char>(ordinal);

    public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
    {
        throw new NotSupportedException("Reading char buffer not supported");
    }

    public override string GetDataTypeName(int ordinal) => ColumnByOrdinal(ordinal).DataTypeName;

    public override DateTime GetDateTime(int ordinal) => GetAs<DateTime>(ordinal);

    public override decimal GetDecimal(int ordinal) => GetAs<decimal>(ordinal);

    public override double GetDouble(int ordinal) => GetAs<double>(ordinal);

    public override Type GetFieldType(int ordinal) => ColumnByOrdinal(ordinal).DataType;

    public override float GetFloat(int ordinal) => GetAs<float>(ordinal);

    public override Guid GetGuid(int ordinal) => GetAs<Guid>(ordinal);

    public override short GetInt16(int ordinal) => GetAs<short>(ordinal);

    public override int GetInt32(int ordinal) => GetAs<int>(ordinal);

    public override long GetInt64(int ordinal) => GetAs<long>(ordinal);

    public override string GetName(int ordinal) => ColumnByOrdinal(ordinal).ColumnName;

    public override int GetOrdinal(string name)
    {
        // Returns the ordinal stored in the column metadata, not the array index; for duplicate
        // names the first column in ordinal order wins.
        var column = ColumnByName(name);
        if (column == null!)
        {
            throw new IndexOutOfRangeException($"No columns named '{name}'");
        }

        return column.ColumnOrdinal!.Value;
    }

    public override string GetString(int ordinal) => GetAs<string>(ordinal);

    public override object GetValue(int ordinal)
    {
        CheckRowAndColumn(currentRow, ordinal);
        // The target type comes from the column metadata, so the value is returned already
        // converted to the column's declared type.
        var type = this.GetFieldType(ordinal);
        return GetAs(ordinal, type);
    }


    public override int GetValues(object[] values)
    {
        values.ThrowIfNull(nameof(values));
        CheckRowPosition(currentRow);

        // Copies as many columns as both sides allow: with 5 columns and a 3-element array it
        // fills 3 and returns 3; extra array slots are left untouched.
        var count = Math.Min(this.FieldCount, values.Length);

        for (var i = 0; i < count; i++)
        {
            values[i] = GetValue(i);
        }

        return count;
    }

    public override bool IsDBNull(int ordinal)
    {
        // The bounds check runs first, so an invalid position throws here.
        CheckRowAndColumn(currentRow, ordinal);

        // Checks the stored value directly, before any conversion, so both a null entry and DBNull
        // count as database null.
        var item = this.rows[this.currentRow][ordinal];
        return item == null || item is DBNull;
    }

    public override bool NextResult()
    {
        // A proxy result carries a single result set.
        return false;
    }


    public override bool Read()
    {
        // The cursor advances even past the end: with 2 rows, calls return true, true, false, and
        // any later value access throws "Cannot read past end".
        this.currentRow += 1;
        return this.currentRow < this.rows.Count;
    }

    private void CheckRowAndColumn(int row, int ordinal)
    {
        CheckRowPosition(row);

        this.CheckColumnPosition(ordinal);
    }

    /// <summary>
    /// Guards both ends of the valid cursor range, 0 to rows.Count - 1.
    /// </summary>
    private void CheckRowPosition(int row)
    {
        if (row < 0)
        {
            throw new IndexOutOfRangeException("No data read yet");
        }

        if (row >= rows.Count)
        {
            throw new IndexOutOfRangeException("Cannot read past end");
        }
    }

    private void CheckColumnPosition(int ordinal)
    {
        if (ordinal < 0 || ordinal >= this.columns.Length)
        {
            throw new IndexOutOfRangeException($"Column ordinal '{ordinal}' out of bounds");
        }
    }

    private TType GetAs<TType>(int ordinal)
    {
        // Goes through the indexer rather than the raw row so the value is checked and first
        // converted to the column type.
        return this.queryResult.GetAs<TType>(this[ordinal]);
    }

    private object? GetAs(int ordinal, Type columnType)
    {
        // Performs no bounds checks itself; it relies on GetValue having checked row and column
        // first.
        var item = this.rows[this.currentRow][ordinal];
        return this.queryResult.GetAs(item, columnType);
    }

    private SqlProxyDbColumn ColumnByOrdinal(int ordinal)
    {
        this.CheckColumnPosition(ordinal);

        return this.columns[ordinal];
    }

    private SqlProxyDbColumn? ColumnByName(string columnName)
    {
        // For small column counts a linear scan avoids building the dictionary at all.
        if (columns.Length < NameOrdinalCacheLimit)
        {
            return ColumnByNameSlow(columnName);
        }

        if (nameOrdinalCache.Value.TryGetValue(columnName, out var ordinal))
        {
            // The cached value is the column's stored ordinal, which is then used as an array
            // index, so this path relies on ordinals matching array positions 0..n-1.
            return ColumnByOrdinal(ordinal);
        }

        return null;
    }

    private SqlProxyDbColumn? ColumnByNameSlow(string columnName)
    {
        return columns.FirstOrDefault(x => ColumnNameComparer.Equals(x.ColumnName, columnName));
    }

    /// <summary>
    /// Conditional("DEBUG") removes calls to this method from builds without the DEBUG symbol. It
    /// rejects any column lacking an ordinal, a first ordinal other than 0, or a sequence failing
    /// IsSequential; an empty set passes.
    /// </summary>
    [Conditional("DEBUG")]
    private void ThrowIfBadOrdinals(IEnumerable<SqlProxyDbColumn> columns)
    {
        if (columns.Any(x => !x.ColumnOrdinal.HasValue))
        {
            throw new InvalidOperationException("All column ordinals must have a value");
        }

        var ordinals = columns.Select(x => x.ColumnOrdinal!.Value).ToArray();

        if (ordinals.Length == 0)
        {
            return;
        }

        if (ordinals[0] != 0 || !ordinals.IsSequential())
        {
            throw new InvalidOperationException("Column ordinals must start at 0 and be strictly sequential");
        }
    }

    private IReadOnlyDictionary<string, int> CreateNameOrdinalCache()
    {
        // Capacity matches the column count, and the shared case-insensitive comparer keeps
        // results the same as the slow scan.
        var cache = new Dictionary<string, int>(columns.Length, ColumnNameComparer);

        foreach (var column in columns)
        {
            // Keeps the first column for a repeated name, matching FirstOrDefault in
            // ColumnByNameSlow, and keeps Add from throwing on a duplicate key.
            if (!cache.ContainsKey(column.ColumnName))
            {
                cache.Add(column.ColumnName, column.ColumnOrdinal!.Value);
            }
        }

        return cache;
    }
}
