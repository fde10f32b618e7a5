/*
 * Shows a warning task dialog about attributes missing from the import configuration, with Details
 * and OK command buttons in localized text, and returns the dialog service's result.
 */
using Frontend.WPF.Services;
using Ookii.Dialogs.Wpf;
using Languages;
using Frontend.WPF.Dialogs;
using Infrastructure.Extensions;

namespace Integration.IFCImport.Systems.DialogService
{
    internal class IfcErrorDialogService : IIfcErrorDialogService
    {
        private readonly ITaskDialogService taskDialogService;

        public IfcErrorDialogService(ITaskDialogService taskDialogService)
        {
            this.taskDialogService = taskDialogService;
        }

        public TaskDialogResultSet ShowIfcImportMissingAttributesInConfigurationDialog(string mainInstruction, string content)
        {
            var dialogOptions = new TaskDialogOptions()
            {
                Title = Language.GetLang("LANG_WARNING"),
                MainInstruction = mainInstruction,
                CommandButtons = new string[] { Language.GetLang("LANG_DETAILS"), Language.GetLang("LANG_OK") },
                MainIcon = TaskDialogIcon.Warning
            };

            // Content is only set when it is not null or empty, so without it the dialog shows
            // just the main instruction.
            if (content.IsNotNullOrEmpty())
            {
                dialogOptions.Content = content;
            }

            return taskDialogService.ShowTaskDialog(dialogOptions);
        }
    }
}
