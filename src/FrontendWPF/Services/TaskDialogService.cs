using Frontend.WPF.Dialogs;
using Ookii.Dialogs.Wpf;
using Interop = TaskDialogInterop;

namespace Frontend.WPF.Services
{
    /// <summary>
    /// Shows the task dialog through TaskDialogInterop, owned by the active window.
    /// </summary>
    public sealed class TaskDialogService : ITaskDialogService
    {
        public TaskDialogResultSet ShowTaskDialog(TaskDialogOptions options)
        {
            var result = Interop.TaskDialog.Show(new Interop.TaskDialogOptions
            {
                Title = options.Title,
                MainIcon = ToVistaIcon(options.MainIcon),
                MainInstruction = options.MainInstruction,
                Content = options.Content,
                ExpandedInfo = options.ExpandedInfo,
                VerificationText = options.VerificationText,
                CommonButtons = ToInteropButtons(options.CommonButtons),
                CustomButtons = options.CommandButtons
            });

            return new TaskDialogResultSet(ToButtonType(result.Result), result.CustomButtonResult, result.VerificationChecked == true);
        }

        private static Interop.VistaTaskDialogIcon ToVistaIcon(TaskDialogIcon icon)
        {
            switch (icon)
            {
                case TaskDialogIcon.Warning: return Interop.VistaTaskDialogIcon.Warning;
                case TaskDialogIcon.Error: return Interop.VistaTaskDialogIcon.Error;
                case TaskDialogIcon.Information: return Interop.VistaTaskDialogIcon.Information;
                case TaskDialogIcon.Shield: return Interop.VistaTaskDialogIcon.Shield;
                default: return Interop.VistaTaskDialogIcon.None;
            }
        }

        private static Interop.TaskDialogCommonButtons ToInteropButtons(TaskDialogCommonButtons buttons)
        {
            switch (buttons)
            {
                case TaskDialogCommonButtons.Ok: return Interop.TaskDialogCommonButtons.Ok;
                case TaskDialogCommonButtons.OkCancel: return Interop.TaskDialogCommonButtons.OkCancel;
                case TaskDialogCommonButtons.YesNo: return Interop.TaskDialogCommonButtons.YesNo;
                case TaskDialogCommonButtons.YesNoCancel: return Interop.TaskDialogCommonButtons.YesNoCancel;
                case TaskDialogCommonButtons.RetryCancel: return Interop.TaskDialogCommonButtons.RetryCancel;
                case TaskDialogCommonButtons.Close: return Interop.TaskDialogCommonButtons.Close;
                default: return Interop.TaskDialogCommonButtons.None;
            }
        }

        private static TaskDialogCommonButtons ToButtonType(Interop.TaskDialogSimpleResult result)
        {
            switch (result)
            {
                case Interop.TaskDialogSimpleResult.Ok: return TaskDialogCommonButtons.Ok;
                case Interop.TaskDialogSimpleResult.Yes: return TaskDialogCommonButtons.Yes;
                case Interop.TaskDialogSimpleResult.No: return TaskDialogCommonButtons.No;
                case Interop.TaskDialogSimpleResult.Cancel: return TaskDialogCommonButtons.Cancel;
                case Interop.TaskDialogSimpleResult.Retry: return TaskDialogCommonButtons.Retry;
                case Interop.TaskDialogSimpleResult.Close: return TaskDialogCommonButtons.Close;
                default: return TaskDialogCommonButtons.None;
            }
        }
    }
}
