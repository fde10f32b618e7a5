/*
 * Protobuf form of a proxy execution result: column metadata, rows of typed cell values,
 * affected-row count, scalar result, a null flag and an error.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ProtoBuf;

namespace Frontend.Infrastructure.Data.SqlProxy.Dtos;

[ProtoContract(UseProtoMembersOnly = true)]
public sealed class ProtoExecuteResultDto
{
    [ProtoMember(1)] public IEnumerable<SqlColumnInfoDto> Columns { get; [param: AllowNull] set; }
    /// <summary>
    /// Each row holds ProtoValue cells; the member numbers fix the wire layout, so renumbering
    /// breaks reading data written with the old numbers.
    /// </summary>
    [ProtoMember(2)] public ProtoRow[] Rows { get; [param: AllowNull] set; }
    [ProtoMember(3)] public int? AffectedRows { get; set; }
    [ProtoMember(4)] public ProtoValue Result { get; [param: AllowNull] set; }
    [ProtoMember(5)] public bool? DbNull { get; set; }
    [ProtoMember(6)] public SqlExecuteErrorDto Error { get; [param: AllowNull] set; }
}
