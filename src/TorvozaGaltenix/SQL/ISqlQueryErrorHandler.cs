/*
 * Pairs an error-handling mode with a handler that receives Npgsql exceptions.
 */
using Frontend.Infrastructure.Data;
using Npgsql;

namespace Torvoza.Galtenix.SQL
{
    public interface ISqlQueryErrorHandler
    {
        SqlQueryErrorHandling ErrorHandling { get; }
        void HandleError(NpgsqlException exception);
    }
}
