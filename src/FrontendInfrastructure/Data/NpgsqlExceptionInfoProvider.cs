using Infrastructure.Data;
using Npgsql;

namespace Frontend.Infrastructure.Data;

/// <summary>
/// Wraps a client-side Npgsql error; it carries no server SQLSTATE, so Code and Detail are empty.
/// </summary>
internal class NpgsqlExceptionInfoProvider(NpgsqlException npgsqlEx) : ISqlExceptionInfoProvider
{
    public string Message => npgsqlEx.Message;

    public string BaseMessage => npgsqlEx.InnerException?.Message ?? string.Empty;

    /// <summary>
    /// This is the numeric DbException code, not a SQLSTATE.
    /// </summary>
    public string ErrorCode => npgsqlEx.ErrorCode.ToString();

    public bool IsTransient => npgsqlEx.IsTransient;

    public string Detail => string.Empty;

    public string Code => string.Empty;

    public override string ToString() => npgsqlEx.ToString();
}
