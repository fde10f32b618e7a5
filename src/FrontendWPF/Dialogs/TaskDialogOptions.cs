using Ookii.Dialogs.Wpf;

namespace Frontend.WPF.Dialogs
{
    public sealed class TaskDialogOptions
    {
        public string Title { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public string MainInstruction { get; set; }
        public string Content { get; set; }
        public string ExpandedInfo { get; set; }
        public string VerificationText { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; }
        /// <summary>
        /// Buttons with their own text, in this order; the result gives the index of the one pressed.
        /// </summary>
        public string[] CommandButtons { get; set; }
    }

    /// <summary>
    /// The common buttons, combinable (YesNo is Yes | No); a result names the one pressed.
    /// </summary>
    [System.Flags]
    public enum TaskDialogCommonButtons
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8,
        Retry = 16,
        Close = 32,
        OkCancel = Ok | Cancel,
        YesNo = Yes | No,
        YesNoCancel = Yes | No | Cancel,
        RetryCancel = Retry | Cancel
    }
}
