// Stands in for Ookii.Dialogs.Wpf.TaskDialogIcon (Ookii.Dialogs.Wpf, which no registry serves here):
// the icon a task dialog shows, as the dialog options name it.
namespace Ookii.Dialogs.Wpf
{
    public enum TaskDialogIcon
    {
        Custom,
        Warning,
        Error,
        Information,
        Shield
    }
}
