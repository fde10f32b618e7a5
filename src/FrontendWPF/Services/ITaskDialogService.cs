using Frontend.WPF.Dialogs;

namespace Frontend.WPF.Services
{
    /// <summary>
    /// Shows a task dialog: main instruction, content, expandable details, a verification check box
    /// and common or command buttons.
    /// </summary>
    public interface ITaskDialogService
    {
        TaskDialogResultSet ShowTaskDialog(TaskDialogOptions options);
    }
}
