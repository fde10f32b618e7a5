/*
 * JSON request for the SQL proxy: command text, named parameters, execution mode, read-only flag
 * and extra values, plus the inherited application name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Frontend.Infrastructure.Data.SqlProxy.Dtos;

[JsonObject]
public sealed class SqlProxyQueryDto : SqlProxyApplicationDto
{
    public string Command { get; [param: AllowNull] set; }
    public Dictionary<string, SqlExecuteParameterDto> Parameters { get; [param: AllowNull] set; }
    
    /// <summary>
    /// Converters for both Newtonsoft and System.Text.Json are set so either serializer writes Mode
    /// as its name, not its number.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter))]
    public SqlExecuteMode Mode { get; set; }
    public bool? ReadOnly { get; set; }
    public Dictionary<string, object> AdditionalParameters { get; [param: AllowNull] set; }
}
