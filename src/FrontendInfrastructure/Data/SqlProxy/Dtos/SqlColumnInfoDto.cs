/*
 * Describes one result column, with its name, position, type, nullability, scale, precision and
 * array flag, in both JSON and protobuf form.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using ProtoBuf;

namespace Frontend.Infrastructure.Data.SqlProxy.Dtos;

[JsonObject]
[ProtoContract(UseProtoMembersOnly = true)]
public sealed class SqlColumnInfoDto
{
    [ProtoMember(1)] public string Name { get; [param: AllowNull] set; }
    /// <summary>
    /// The value-type members are nullable so a field the sender omits stays null instead of taking
    /// a default.
    /// </summary>
    [ProtoMember(2)] public int? Ordinal { get; set; }
    [ProtoMember(3)] public string Type { get; [param: AllowNull] set; }
    [ProtoMember(4)] public bool? AllowDbNull { get; set; }
    [ProtoMember(5)] public int? Scale { get; set; }
    [ProtoMember(6)] public int? Precision { get; set; }
    [ProtoMember(7)] public bool? IsLong { get; set; }
    [ProtoMember(8)] public string NpgsqlTypeName { get; [param: AllowNull] set; }
    [ProtoMember(9)] public bool? IsArray { get; set; }
}
