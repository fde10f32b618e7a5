using System;
using System.Data.Common;
using Frontend.Infrastructure.Data.SqlProxy;
using Infrastructure.Data;
using Npgsql;

namespace Frontend.Infrastructure.Data;

/// <summary>
/// Maps database exceptions to SqlError categories by concrete type.
/// </summary>
public class SqlExceptionHandler : SqlExceptionHandlerBase
{
    protected override SqlError DoHandleException(DbException ex, ISqlReadExecuter executer, ISqlTransaction activeTransaction)
    {
        // PostgresException derives from NpgsqlException, so its case must stay first or server
        // errors would lose their SQLSTATE.
        return ex switch
        {
            PostgresException pEx => HandlePostgresException(pEx, executer, activeTransaction),
            NpgsqlException nEx => HandleNpgsqlException(nEx, executer, activeTransaction),
            SqlProxyDbException proxyEx => HandleSqlProxyException(proxyEx, executer, activeTransaction),
            _ => new SqlError { ErrorCode = ex.ErrorCode.ToString(), ErrorType = SqlErrorType.UnknownSqlError, ErrorMessage = new SqlErrorMessage(ex.Message) }
        };
    }

    /// <summary>
    /// Transient failures the base cannot classify are treated as an unreachable database instead
    /// of an unknown error.
    /// </summary>
    protected override SqlError UnknownError(ISqlExceptionInfoProvider errorInfo)
    {
        if (errorInfo.IsTransient)
        {
            return new SqlError
            {
                ErrorCode = errorInfo.Code,
                ErrorType = SqlErrorType.DatabaseUnreachable,
                ErrorMessage = new SqlErrorMessage(errorInfo.Message)
            };
        }

        return base.UnknownError(errorInfo);
    }

    private SqlError HandlePostgresException(PostgresException postgresEx, ISqlReadExecuter executer, ISqlTransaction activeTransaction)
    {
        var errorInfo = new PostgresExceptionInfoProvider(postgresEx);
        return GetSqlError(errorInfo, executer, activeTransaction);
    }

    private SqlError HandleNpgsqlException(NpgsqlException npgEx, ISqlReadExecuter executer, ISqlTransaction activeTransaction)
    {
        var errorInfo = new NpgsqlExceptionInfoProvider(npgEx);
        return GetSqlError(errorInfo, executer, activeTransaction);
    }

    private SqlError HandleSqlProxyException(SqlProxyDbException proxyEx, ISqlReadExecuter executer, ISqlTransaction activeTransaction)
    {
        var errorInfo = new SqlProxyExceptionInfoProvider(proxyEx);
        return GetSqlError(errorInfo, executer, activeTransaction);
    }

    /// <summary>
    /// Permission failures on these two relations become UserPermissions, which the UI handler
    /// swallows without a message.
    /// </summary>
    private SqlError GetSqlError(ISqlExceptionInfoProvider errorInfo, ISqlReadExecuter executer, ISqlTransaction activeTransaction)
    {
        // Matching is by message text, so it depends on the server's wording and language.
        if (errorInfo.Message.Contains("permission denied for relation users", StringComparison.InvariantCulture) ||
            errorInfo.Message.Contains("permission denied for relation user_article_responsibility_map", StringComparison.InvariantCulture))
        {
            return new SqlError
            {
                ErrorCode = string.Empty, ErrorType = SqlErrorType.UserPermissions
            };
        }

        return base.CreateSqlError(errorInfo, executer, activeTransaction);
    }
}
