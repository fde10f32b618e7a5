using System.Data.Common;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data;

/// <summary>
/// Published when an error should be shown to the user.
/// </summary>
public class SqlExecuterPresentErrorEvent
{
    public SqlErrorMessage ErrorMessage { get; set; }

    public DbException Exception { get; set; }
}
