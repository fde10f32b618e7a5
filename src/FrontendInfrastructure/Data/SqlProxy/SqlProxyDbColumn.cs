/*
 * Adapts a proxy column description to ADO.NET DbColumn metadata by copying its name, ordinal,
 * type name, nullability, scale, precision and long flag.
 */
using System.Data.Common;
using Frontend.Infrastructure.Data.SqlProxy.Dtos;

namespace Frontend.Infrastructure.Data.SqlProxy;

internal sealed class SqlProxyDbColumn : DbColumn
{
    public SqlProxyDbColumn(SqlColumnInfoDto proxyColumn)
    {
        ColumnName = proxyColumn.Name;
        ColumnOrdinal = proxyColumn.Ordinal;
        DataTypeName = proxyColumn.NpgsqlTypeName;
        // The type name is resolved through TypeFromString, so a name that cannot be resolved
        // makes this constructor throw InvalidCastException.
        DataType = SqlExecuteResultProxy.TypeFromString(proxyColumn.Type);
        AllowDBNull = proxyColumn.AllowDbNull;
        NumericScale = proxyColumn.Scale;
        NumericPrecision = proxyColumn.Precision;
        IsLong = proxyColumn.IsLong;
    }
}
