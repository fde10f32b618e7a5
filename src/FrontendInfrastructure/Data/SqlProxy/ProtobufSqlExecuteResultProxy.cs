/*
 * Fills the shared proxy result properties from a protobuf DTO, unwrapping each value to its
 * ObjectValue. GetAs is overridden so that a null requested as an array type becomes an empty
 * array.
 */
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Infrastructure;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Frontend.Infrastructure.Data.SqlProxy
{
    /// <summary>
    /// Protobuf implementation of SQL proxy responses
    /// </summary>
    internal class ProtobufSqlExecuteResultProxy : SqlExecuteResultProxy
    {
        public ProtobufSqlExecuteResultProxy(ProtoExecuteResultDto protobufDto)
        {
            Columns = protobufDto.Columns;
            AffectedRows = protobufDto.AffectedRows;
            Result = protobufDto.Result?.ObjectValue;
            DbNull = protobufDto.DbNull;
            Error = protobufDto.Error;
            
            // ToList converts every row once here, so enumerating Rows later does not repeat the
            // conversion. A null rows array gives an empty sequence.
            Rows = EnumerateRows(protobufDto.Rows);
            
        }

        public override object GetAs(object original, Type objectType)
        {
            // For example, a null requested as string[] returns an empty string array. A null for
            // any non-array type still goes to the base conversion.
            if (original == null && objectType.IsArray)
            {
                return DataConverter.EmptyArray(objectType.GetElementType()!);
            }

            return base.GetAs(original, objectType);
        }
        
        private IEnumerable<object[]> EnumerateRows(ProtoRow[] rows)
        {
            return rows?
                .Select(row => ReadRowData(row))
                .ToList() ?? Enumerable.Empty<object[]>();
        }

        private object[] ReadRowData(ProtoRow row)
        {
            return row.Values
                .Select(col => col.ObjectValue)
                .ToArray();
        }
    }
}
