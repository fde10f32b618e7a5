namespace Frontend.Infrastructure.Data.SqlProxy.Dtos;

/// <summary>
/// How the proxy runs a command: rows, affected-row count, or one value.
/// </summary>
public enum SqlExecuteMode
{
    Query,
    NonQuery,
    Scalar
}
