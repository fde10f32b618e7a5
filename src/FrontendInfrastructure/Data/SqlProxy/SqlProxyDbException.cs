/*
 * Carries an error reported by the SQL proxy as a DbException: the DTO's message becomes the
 * exception message, every other string field that arrives null is stored as an empty string, and
 * transience defaults to false.
 */
using System.Data.Common;
using System.Runtime.Serialization;
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Infrastructure.Data.Errors;

namespace Frontend.Infrastructure.Data.SqlProxy;

public class SqlProxyDbException : DbException
{
    private readonly string sqlState;
    private readonly bool isTransient;

    public SqlProxyDbException(SqlExecuteErrorDto errorDto) : base(errorDto.Message)
    {
        this.sqlState = errorDto.SqlState ?? string.Empty;
        this.BaseMessage = errorDto.BaseMessage ?? string.Empty;
        this.Detail = errorDto.Detail ?? string.Empty;
        this.FullMessage = errorDto.FullMessage ?? string.Empty;
        this.isTransient = errorDto.IsTransient ?? false;
        this.Query = errorDto.Query ?? string.Empty;
    }

    /// <summary>
    /// Restores only what the base DbException deserializes; this constructor sets none of the
    /// proxy-specific properties.
    /// </summary>
    protected SqlProxyDbException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public string SqlState => sqlState;
    public string BaseMessage { get; set; }
    public string Detail { get; set; }
    public string FullMessage { get; set; }
    public bool IsTransient => isTransient;
    public string? Query { get; }
}
