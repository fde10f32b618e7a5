// Stands in for the option and result types of TaskDialogInterop (no registry serves it here).
using System.Windows;

namespace TaskDialogInterop
{
    public enum TaskDialogCommonButtons
    {
        None,
        Ok,
        OkCancel,
        YesNo,
        YesNoCancel,
        RetryCancel,
        Close
    }

    public enum VistaTaskDialogIcon
    {
        None,
        Warning,
        Error,
        Information,
        Shield
    }

    public enum TaskDialogSimpleResult
    {
        None,
        Ok,
        Cancel,
        Yes,
        No,
        Retry,
        Close,
        Command
    }

    public class TaskDialogOptions
    {
        public Window Owner { get; set; }

        public string Title { get; set; }

        public VistaTaskDialogIcon MainIcon { get; set; }

        public string MainInstruction { get; set; }

        public string Content { get; set; }

        public string ExpandedInfo { get; set; }

        public string VerificationText { get; set; }

        public TaskDialogCommonButtons CommonButtons { get; set; }

        /// <summary>
        /// Buttons shown after the common ones; the index of the one pressed is the CustomButtonResult.
        /// </summary>
        public string[] CustomButtons { get; set; }
    }

    public class TaskDialogResult
    {
        internal TaskDialogResult(TaskDialogSimpleResult result, bool? verificationChecked, int? customButtonResult)
        {
            Result = result;
            VerificationChecked = verificationChecked;
            CustomButtonResult = customButtonResult;
        }

        public TaskDialogSimpleResult Result { get; }

        public bool? VerificationChecked { get; }

        public int? CustomButtonResult { get; }
    }
}
