using System.Data.Common;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data;

/// <summary>
/// Published when an error should be sent to bug reporting.
/// </summary>
public class SqlExecuterReportErrorEvent
{
    public SqlError Error { get; set; }

    public DbException Exception { get; set; }
}
