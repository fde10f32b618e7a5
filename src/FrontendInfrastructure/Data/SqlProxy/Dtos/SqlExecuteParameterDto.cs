/*
 * One named query parameter in JSON form: a type name and a loosely typed value.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Frontend.Infrastructure.Data.SqlProxy.Dtos;

[JsonObject]
public sealed class SqlExecuteParameterDto
{
    public string Type { get; [param: AllowNull] set; }
    public object Value { get; [param: AllowNull] set; }
}
