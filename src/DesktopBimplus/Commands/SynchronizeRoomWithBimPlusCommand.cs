/*
 * Opens the Bimplus room synchronization dialog as a modal window with a localized title. The
 * command runs synchronously, and it gets the view and the view model from injected factories
 * rather than holding instances.
 */
using System;
using System.Collections.Generic;
using Desktop.Bimplus.Dialogs;
using Desktop.Common.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Dialogs;
using Languages;

namespace Desktop.Bimplus.Commands
{
    public class SynchronizeRoomWithBimPlusCommand : DesktopCommand
    {
        private readonly IDialogHelper dialogHelper;
        private readonly Func<SynchronizeWithBimPlusView> getDialogView;
        private readonly Func<SynchronizeRoomWithBimPlusViewModel> getDialogViewModel;

        public SynchronizeRoomWithBimPlusCommand(Mediator scope, IDialogHelper dialogHelper, Func<SynchronizeWithBimPlusView> getDialogView, Func<SynchronizeRoomWithBimPlusViewModel> getDialogViewModel) : base(scope)
        {
            this.dialogHelper = dialogHelper;
            this.getDialogView = getDialogView;
            this.getDialogViewModel = getDialogViewModel;
        }

        /// <summary>
        /// The title is looked up by language key on every read rather than stored, so each read
        /// reflects what the lookup currently returns.
        /// </summary>
        public override string Title => Language.GetLang("LANG_SYNC");

        /// <summary>
        /// No minimum permission checks are required before this command can run.
        /// </summary>
        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;

        protected override void ExecuteCore(object parameter)
        {
            ShowDialog();
        }

        private void ShowDialog()
        {
            // The factories are called each time, so every run gets a fresh view and view model.
            // A missing title string falls back to empty.
            var dialogView = getDialogView();
            dialogHelper.ShowModal(dialogView, getDialogViewModel(), Language.GetLang("LANG_BIMPLUS_SYNC") ?? "");
        }
    }
}
