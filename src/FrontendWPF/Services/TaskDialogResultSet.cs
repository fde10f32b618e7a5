using Frontend.WPF.Dialogs;

namespace Frontend.WPF.Services
{
    public sealed class TaskDialogResultSet
    {
        public TaskDialogResultSet(TaskDialogCommonButtons buttonType, int? commandButtonIndex, bool isVerificationChecked)
        {
            ButtonType = buttonType;
            CommandButtonIndex = commandButtonIndex;
            IsVerificationChecked = isVerificationChecked;
        }

        /// <summary>
        /// The common button pressed; None when a command button was pressed or the dialog closed.
        /// </summary>
        public TaskDialogCommonButtons ButtonType { get; }

        public int? CommandButtonIndex { get; }

        public bool IsVerificationChecked { get; }
    }
}
