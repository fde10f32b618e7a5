/*
 * One result row in protobuf form, as an array of typed cell values.
 */
using System.Diagnostics.CodeAnalysis;
using ProtoBuf;

namespace Frontend.Infrastructure.Data.SqlProxy.Dtos;

[ProtoContract(UseProtoMembersOnly = true)]
public sealed class ProtoRow
{
    [ProtoMember(1)] public ProtoValue[] Values { get; [param: AllowNull] set; }
}
