using System.Data.Common;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data;

/// <summary>
/// Never handles anything, so every database error propagates to the caller.
/// </summary>
public class ThrowingExecuterErrorHandler : ISqlExecuterErrorHandler
{
    public SqlQueryErrorHandling Mode => SqlQueryErrorHandling.Throw;

    public bool HandleError(DbException exception, ISqlReadExecuter executer, ISqlTransaction activeTransaction)
    {
        return false;
    }
}
