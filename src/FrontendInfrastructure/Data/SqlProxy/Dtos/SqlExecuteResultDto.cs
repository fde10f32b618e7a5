/*
 * JSON form of a proxy execution result, with the same members as ProtoExecuteResultDto but with
 * rows as plain object arrays.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Frontend.Infrastructure.Data.SqlProxy.Dtos;

[JsonObject]
public sealed class SqlExecuteResultDto
{
    public IEnumerable<SqlColumnInfoDto> Columns { get; [param: AllowNull] set; }
    public IEnumerable<object[]> Rows { get; [param: AllowNull] set; }
    public int? AffectedRows { get; set; }
    public object Result { get; [param: AllowNull] set; }
    public bool? DbNull { get; set; }
    public SqlExecuteErrorDto Error { get; [param: AllowNull] set; }
}
