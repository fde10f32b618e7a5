using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Frontend.Infrastructure.Data.SqlProxy.Dtos;

[JsonObject]
public sealed class SqlExecuteDto : SqlProxyApplicationDto
{
    /// <summary>
    /// Setters accept null, so every reference property may be null after deserialisation.
    /// </summary>
    public string Command { get; [param: AllowNull] set; }

    public Dictionary<string, SqlExecuteParameterDto> Parameters { get; [param: AllowNull] set; }

    /// <summary>
    /// Serialised by name, so renaming members changes the wire format.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter))]
    public SqlExecuteMode Mode { get; set; }

    public bool? ReadOnly { get; set; }

    public Dictionary<string, object> AdditionalParameters { get; [param: AllowNull] set; }
}
