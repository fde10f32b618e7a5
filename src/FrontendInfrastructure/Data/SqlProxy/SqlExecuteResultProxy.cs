/*
 * Holds the outcome of one proxied SQL execution: column metadata, row arrays, affected-row count,
 * scalar result, a null flag and an error, all settable only by subclasses. Static and instance
 * helpers turn a column type name into a runtime Type and convert raw values, with null mapped to
 * DBNull.
 */
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Frontend.Infrastructure.Data.SqlProxy;

public abstract class SqlExecuteResultProxy
{
    private sealed class EmptySqlExecuteResultProxy : SqlExecuteResultProxy
    {
        public EmptySqlExecuteResultProxy()
        {
            Columns = Enumerable.Empty<SqlColumnInfoDto>();
            Rows = Enumerable.Empty<object[]>();
        }
    }

    /// <summary>
    /// Builds a new instance on every read, with empty Columns and Rows and every other property
    /// left null.
    /// </summary>
    public static SqlExecuteResultProxy Empty => new EmptySqlExecuteResultProxy();

    public IEnumerable<SqlColumnInfoDto> Columns { get; protected set; }

    public int? AffectedRows { get; protected set; }

    public object Result { get; protected set; }

    public bool? DbNull { get; protected set; }

    public SqlExecuteErrorDto Error { get; protected set; }

    public IEnumerable<object[]> Rows { get; protected set; }

    public static Type TypeFromString(string objectType)
    {
        // Type.GetType yields null for a name it cannot resolve, and that null becomes an
        // InvalidCastException naming the string.
        return Type.GetType(objectType) ?? throw new InvalidCastException($"Cannot determine actual type for '{objectType}'");
    }
    public TType GetAs<TType>(object original) => original.ToType<TType>();
    public virtual object GetAs(object original, Type objectType)
    {
        // A null value becomes DBNull.Value and an existing DBNull passes through, so ChangeType
        // only ever sees non-null values.
        if (original is null)
        {
            return DBNull.Value;
        }

        if (original is DBNull)
        {
            return original;
        }

        return original.ChangeType(objectType);
    }
}
