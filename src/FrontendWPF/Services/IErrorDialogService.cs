using Infrastructure.Data;

namespace Frontend.WPF.Services;

public interface IErrorDialogService
{
    /// <summary>
    /// Shows a database error whose short text and details go below the main description.
    /// </summary>
    void ShowSqlErrorMessageDialog(string caption, SqlErrorMessage message);
}
