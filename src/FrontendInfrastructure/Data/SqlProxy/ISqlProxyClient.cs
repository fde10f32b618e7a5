using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Data.SqlProxy.Dtos;

namespace Frontend.Infrastructure.Data.SqlProxy;

/// <summary>
/// The HTTP client of the SQL proxy (POST sqlproxy/{db}, GET …/serverinfo, POST/PUT/DELETE
/// …/transaction and …/savepoint).
/// </summary>
public interface ISqlProxyClient
{
    SqlExecuteServerInfoDto GetServerInfo(string database);

    Task<SqlExecuteServerInfoDto> GetServerInfoAsync(string database, CancellationToken cancellationToken = default);

    SqlExecuteResultProxy Execute(string database, SqlProxyQueryDto query);

    Task<SqlExecuteResultProxy> ExecuteAsync(string database, SqlProxyQueryDto query, CancellationToken cancellationToken = default);

    SqlExecuteResultProxy BeginTransaction(string database, string application);

    Task<SqlExecuteResultProxy> BeginTransactionAsync(string database, string application, CancellationToken cancellationToken = default);

    SqlExecuteResultProxy CommitTransaction(string database, string application);

    Task<SqlExecuteResultProxy> CommitTransactionAsync(string database, string application, CancellationToken cancellationToken = default);

    SqlExecuteResultProxy RollbackTransaction(string database, string application);

    Task<SqlExecuteResultProxy> RollbackTransactionAsync(string database, string application, CancellationToken cancellationToken = default);

    bool BeginTestSavepoint(string database, string application, string savepointName);

    Task<bool> BeginTestSavepointAsync(string database, string application, string savepointName, CancellationToken cancellationToken = default);

    bool CommitTestSavepoint(string database, string application, string savepointName);

    Task<bool> CommitTestSavepointAsync(string database, string application, string savepointName, CancellationToken cancellationToken = default);

    bool RollbackTestSavepoint(string database, string application, string savepointName);

    Task<bool> RollbackTestSavepointAsync(string database, string application, string savepointName, CancellationToken cancellationToken = default);
}
