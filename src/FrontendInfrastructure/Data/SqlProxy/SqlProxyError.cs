/*
 * Adapts a SqlProxyDbException to the shared IDbError shape, copying its message parts and
 * transience and mapping it to a DbErrorCode.
 */
using System.Data.Common;
using Infrastructure.Data.Errors;

namespace Frontend.Infrastructure.Data.SqlProxy;

internal sealed class SqlProxyError : IDbError
{
    private readonly SqlProxyDbException sqlProxyException;

    public SqlProxyError(SqlProxyDbException sqlProxyException)
    {
        this.sqlProxyException = sqlProxyException;

        // A non-blank SqlState is mapped directly by code; when it is blank or whitespace the code
        // is derived from the exception itself.
        ErrorCode = string.IsNullOrWhiteSpace(sqlProxyException.SqlState)
            ? PostgresErrorCodes.FromException(sqlProxyException)
            : PostgresErrorCodes.FromCode(sqlProxyException.SqlState);

        ErrorDescription = new ErrorDescription
        {
            BaseMessage = sqlProxyException.BaseMessage,
            Message = sqlProxyException.Message,
            Detail = sqlProxyException.Detail ?? string.Empty,
        };

        IsTransient = sqlProxyException.IsTransient;
    }

    public DbErrorCode ErrorCode { get; }

    public IErrorDescription ErrorDescription { get; }

    public bool IsTransient { get; }

    public DbException Exception => sqlProxyException;

    /// <summary>
    /// Returns the full message from the proxy rather than the shorter exception message.
    /// </summary>
    public override string ToString() => sqlProxyException.FullMessage;
}
