using Infrastructure.Data;
using Npgsql;

namespace Frontend.Infrastructure.Data;

/// <summary>
/// Wraps a server-side error; Code is the SQLSTATE used for categorisation.
/// </summary>
internal class PostgresExceptionInfoProvider(PostgresException postgresEx) : ISqlExceptionInfoProvider
{
    public string Message => postgresEx.Message;

    public string BaseMessage => postgresEx.MessageText;

    public string Detail => postgresEx.Detail ?? string.Empty;

    public string Code => postgresEx.SqlState;

    public bool IsTransient => postgresEx.IsTransient;

    public override string ToString() => postgresEx.ToString();
}
