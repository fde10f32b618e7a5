/*
 * Builds and shows an error task dialog when a restart fails. It uses a localized title, a
 * group-policy instruction and a single OK button. The exception message sits in the expanded
 * section, and the caller receives the task dialog service's result set.
 */
using System.ComponentModel;
using Languages;
using Frontend.WPF.Dialogs;
using Frontend.WPF.Services;
using Ookii.Dialogs.Wpf;

namespace Galtenix.Client.Shell;

internal class ErrorDialogService(ITaskDialogService taskDialogService) : IErrorDialogService
{
    public TaskDialogResultSet ShowUnableToRestartDialog(Win32Exception exception)
    {
        var dialogOptions = new TaskDialogOptions
        {
            Title = Language.GetLang("LANG_ERROR"),
            MainIcon = TaskDialogIcon.Error,
            MainInstruction = Language.GetLang("LANG_GROUP_POLICY_ISSUE"),
            CommonButtons = TaskDialogCommonButtons.Ok,
            ExpandedInfo = exception.Message
        };

        return taskDialogService.ShowTaskDialog(dialogOptions);
    }
}
