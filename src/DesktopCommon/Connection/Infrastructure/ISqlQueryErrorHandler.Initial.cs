/*
 * Contract used by SqlQuery: HandleError returning true turns a DbException into an error result.
 */
namespace Desktop.Common.Connection.Infrastructure {
    using Frontend.Infrastructure.Data;
    using System.Data.Common;

    public interface ISqlQueryErrorHandler {
        SqlQueryErrorHandling ErrorHandling { get; }

        bool HandleError(DbException exception);
    }
}
