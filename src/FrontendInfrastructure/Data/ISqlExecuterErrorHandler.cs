using System.Data.Common;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data;

public enum SqlQueryErrorHandling
{
    UI,

    Throw
}

/// <summary>
/// Mode tells callers which strategy this handler implements.
/// </summary>
public interface ISqlExecuterErrorHandler
{
    SqlQueryErrorHandling Mode { get; }

    bool HandleError(DbException exception, ISqlReadExecuter executer, ISqlTransaction activeTransaction);
}
