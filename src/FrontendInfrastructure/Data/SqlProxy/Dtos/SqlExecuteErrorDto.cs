/*
 * Error reported by the SQL proxy for a failed execution; the commands throw SqlProxyDbException
 * whenever a response carries one.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using ProtoBuf;

namespace Frontend.Infrastructure.Data.SqlProxy.Dtos;

[JsonObject]
[ProtoContract(UseProtoMembersOnly = true)]
public sealed class SqlExecuteErrorDto
{
    [ProtoMember(1)] public string Message { get; [param: AllowNull] set; }
    [ProtoMember(2)] public string SqlState { get; [param: AllowNull] set; }
    /// <summary>
    /// Nullable, so an absent flag reads as null rather than false.
    /// </summary>
    [ProtoMember(3)] public bool? IsTransient { get; set; }
    [ProtoMember(4)] public string BaseMessage { get; [param: AllowNull] set; }
    [ProtoMember(5)] public string Detail { get; [param: AllowNull] set; }
    [ProtoMember(6)] public string FullMessage { get; [param: AllowNull] set; }
    [ProtoMember(7)] public string Query { get; [param: AllowNull] set; }
}
