using System;
using System.Collections.Generic;
using Desktop.Bimplus.Dialogs;
using Desktop.Common.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Dialogs;
using Languages;

namespace Desktop.Bimplus.Commands
{
    /// <summary>
    /// Opens the room synchronisation dialog modally, and it has no permission checks.
    /// </summary>
    public class SynchronizeRoomWithBimPlusCommand : DesktopCommand
    {
        private readonly IDialogHelper dialogHelper;
        private readonly Func<SynchronizeWithBimPlusView> getDialogView;

        public SynchronizeRoomWithBimPlusCommand(Mediator scope, IDialogHelper dialogHelper, Func<SynchronizeWithBimPlusView> getDialogView) : base(scope)
        {
            this.dialogHelper = dialogHelper;
            this.getDialogView = getDialogView;
        }

        public override string Title => Language.GetLang("LANG_SYNC");

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;

        protected override void ExecuteCore(object parameter)
        {
            ShowDialog();
        }

        private void ShowDialog()
        {
            // The factory is called each time, so every run gets a fresh view.
            var dialogView = getDialogView();
            // The view's DataContext must be a SynchronizeRoomWithBimPlusViewModel, or the cast
            // throws. A missing title string falls back to empty.
            dialogHelper.ShowModal(dialogView, (SynchronizeRoomWithBimPlusViewModel)dialogView.DataContext, Language.GetLang("LANG_BIMPLUS_SYNC") ?? "");
        }
    }
}
