/*
 * Client side of a transaction kept open by the SQL proxy, addressed only by the configured
 * database and application name; the object holds no transaction id. Commit and rollback are each
 * guarded by a flag so repeated calls after success do nothing, and an error in the proxy's result
 * becomes a SqlProxyDbException. Dispose rolls back when neither commit nor rollback has
 * completed. Savepoint calls report failure as a false result, which is turned into
 * InvalidOperationException.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data.SqlProxy;

internal sealed class SqlProxyTransaction : ISqlTransaction, IDisposable
{
    private readonly ISqlProxyClient sqlProxyClient;
    private readonly ISqlProxyExecutorOptions proxyOptions;
    private bool isCommitted;
    private bool isRolledBack;
    private bool isDisposed;

    public SqlProxyTransaction(ISqlProxyClient sqlProxyClient, ISqlProxyExecutorOptions proxyOptions)
    {
        this.sqlProxyClient = sqlProxyClient;
        this.proxyOptions = proxyOptions;
    }

    /// <summary>
    /// True once either outcome is recorded or the object is disposed.
    /// </summary>
    public bool IsCompleted => isCommitted || isRolledBack || isDisposed;

    public void Commit()
    {
        // Only a successful commit sets the flag, so after a failed commit a retry calls the proxy
        // again and Dispose still attempts a rollback.
        if (isCommitted)
        {
            return;
        }

        var executeResult = this.sqlProxyClient.CommitTransaction(this.proxyOptions.Database, this.proxyOptions.ApplicationName);
        VerifyProxyResult(executeResult);

        // Set after VerifyProxyResult so an error from the proxy leaves the transaction counted as
        // open.
        isCommitted = true;
    }

    public async Task CommitAsync(CancellationToken cancellationToken = new CancellationToken())
    {
        if (isCommitted)
        {
            return;
        }

        var executeResult = await this.sqlProxyClient.CommitTransactionAsync(this.proxyOptions.Database, this.proxyOptions.ApplicationName, cancellationToken)
            .ConfigureAwait(false);
        VerifyProxyResult(executeResult);

        isCommitted = true;
    }

    public void Rollback()
    {
        // Only a previous rollback is checked here; a committed transaction is still sent to the
        // proxy.
        if (isRolledBack)
        {
            return;
        }

        try
        {
            var executeResult = this.sqlProxyClient.RollbackTransaction(this.proxyOptions.Database, this.proxyOptions.ApplicationName);
            VerifyProxyResult(executeResult);
        }
        catch (HttpRequestException exception)
            when (exception.Message.Contains("404", StringComparison.OrdinalIgnoreCase))
        {
            // At the moment like this, the API sends a bad request from a failed attempt if the commit failed
            // so we may swallow such an attempt here
        }

        // Also reached when the 404 error is swallowed, so the transaction counts as rolled back
        // and later calls skip the proxy.
        isRolledBack = true;
    }

    /// <summary>
    /// Asynchronous twin of Rollback with the same 404 handling and the same flag rule.
    /// </summary>
    public async Task RollbackAsync(CancellationToken cancellationToken = new CancellationToken())
    {
        if (isRolledBack)
        {
            return;
        }

        try
        {
            var executeResult = await this.sqlProxyClient.RollbackTransactionAsync(this.proxyOptions.Database, this.proxyOptions.ApplicationName, cancellationToken)
                .ConfigureAwait(false);
            VerifyProxyResult(executeResult);
        }
        catch (HttpRequestException exception)
            when (exception.Message.Contains("404", StringComparison.OrdinalIgnoreCase))
        {
            // At the moment like this, the API sends a bad request from a failed attempt if the commit failed
            // so we may swallow such an attempt here
        }

        isRolledBack = true;
    }

    public void Savepoint(string name)
    {
        // Failure arrives as false from the client rather than as a proxy error result.
        var isSuccess = this.sqlProxyClient.BeginTestSavepoint(this.proxyOptions.Database, this.proxyOptions.ApplicationName, name);

        if (!isSuccess)
        {
            throw new InvalidOperationException($"Unable to commit save point '{name}'.");
        }
    }

    public async Task SavepointAsync(string name, CancellationToken cancellationToken = new CancellationToken())
    {
        var isSuccess = await this.sqlProxyClient.BeginTestSavepointAsync(this.proxyOptions.Database, this.proxyOptions.ApplicationName, name, cancellationToken)
            .ConfigureAwait(false);

        if (!isSuccess)
        {
            throw new InvalidOperationException($"Unable to commit save point '{name}'.");
        }
    }

    public void RollbackSavepoint(string name)
    {
        var isSuccess = this.sqlProxyClient.RollbackTestSavepoint(this.proxyOptions.Database, this.proxyOptions.ApplicationName, name);

        if (!isSuccess)
        {
            throw new InvalidOperationException($"Unable to roll back save point '{name}'.");
        }
    }

    public async Task RollbackSavepointAsync(string name, CancellationToken cancellationToken = new CancellationToken())
    {
        var isSuccess = await this.sqlProxyClient.RollbackTestSavepointAsync(this.proxyOptions.Database, this.proxyOptions.ApplicationName, name, cancellationToken)
            .ConfigureAwait(false);

        if (!isSuccess)
        {
            throw new InvalidOperationException($"Unable to roll back save point '{name}'.");
        }
    }

    public void Dispose()
    {
        // A second Dispose does nothing.
        if (isDisposed)
        {
            return;
        }

        try
        {
            // Commits and explicit rollbacks both count as finished, so only a transaction left
            // open is rolled back here.
            if (!isCommitted && !isRolledBack)
            {
                Rollback();
            }
        }
        finally
        {
            // Set in finally so a Rollback that throws still marks the object disposed and later
            // Dispose calls do not retry.
            isDisposed = true;
        }
    }

    private static void VerifyProxyResult(SqlExecuteResultProxy executeResult)
    {
        // A result without an error counts as success; its rows and columns are not examined.
        if (executeResult.Error == null!)
        {
            return;
        }

        throw new SqlProxyDbException(executeResult.Error);
    }
}
