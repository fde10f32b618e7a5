/*
 * Two choices, UI or Background, for the thread of a toolbar can-execute check.
 */
namespace Desktop.Common.Toolbar.Controls
{
    public enum CanExecuteThread
    {
        UI,
        Background
    }
}
