/*
 * Shows the Bimplus login and team/project selection dialogs modally and turns their view model
 * state into result structs. Each dialog is built new through a factory delegate, and its view
 * model is taken from the DataContext. DialogResult is preset to false, so a window closed without
 * OK reports false. Team/project selection also blocks on a Bimplus request for the project's
 * default attribute template id. A BimplusException from that request becomes a warning box and a
 * Failed result. The constructor subscribes to the global SettingsOpenedEvent, whose handler
 * unsubscribes and then disconnects.
 */
using Desktop.Common.Events;
using Frontend.WPF.Services;
using Frontend.Infrastructure.Notification;
using System.Threading;
using System.Threading.Tasks;
using Frontend.WPF.Dialogs;
using Integration.Bimplus;
using System;
using Infrastructure.Tasks;
using Languages;

namespace Desktop.Bimplus.Dialogs
{
    public class BimplusDialogService : IBimplusDialogService
    {
        private readonly IDialogHelper dialogHelper;
        private readonly IMessageBoxService messageBoxService;
        private readonly Func<BimplusLoginControl> bimplusLoginControl;
        private readonly IBimplusApi api;
        private readonly Func<TeamProjectDialog> teamProjectDialog;
        private readonly IBimplusConnectionService connectionService;

        public BimplusDialogService(IDialogHelper dialogHelper, IMessageBoxService messageBoxService,
            Func<BimplusLoginControl> bimplusLoginControl, IBimplusApi api, Func<TeamProjectDialog> teamProjectDialog, IBimplusConnectionService connectionService)
        {
            this.dialogHelper = dialogHelper;
            this.messageBoxService = messageBoxService;
            this.bimplusLoginControl = bimplusLoginControl;
            this.api = api;
            this.teamProjectDialog = teamProjectDialog;
            this.connectionService = connectionService;
            Messenger.GlobalMessenger.SubscribeTo<SettingsOpenedEvent>(OnSettingsOpenedAsync);
        }

        public LoginDialogResult ShowLoginDialog()
        {
            // A fresh control and view model each time (the login is asked again after a refused
            // sign-in, and a control has one window); closing the window without OK leaves the
            // result false.
            var bimplusLoginControl = this.bimplusLoginControl();
            // The cast relies on the login control's constructor having set its DataContext to a
            // BimplusLoginViewModel.
            var viewModel = (BimplusLoginViewModel) bimplusLoginControl.DataContext;
            viewModel.DialogResult = false;
            // The title falls back to an empty string when the language lookup yields null.
            this.dialogHelper.ShowModal(bimplusLoginControl, viewModel, Language.GetLang(Language.Token.LANG_LOGIN_TO_BIMPLUS) ?? string.Empty);

            // Built even after a cancel, so callers must check ClickedOk before using the name and
            // password.
            return new LoginDialogResult(viewModel.DialogResult, viewModel.BimplusServerName, viewModel.UserName, viewModel.Password, viewModel.RememberPassword);
        }

        public TeamProjectResult ShowTeamProjectSelectionDialog()
        {
            var teamProjectDialog = this.teamProjectDialog();
            var viewModel = (TeamProjectViewModel) teamProjectDialog.DataContext;
            viewModel.DialogResult = false;

            // Cancelling skips the template lookup entirely and falls through to Failed.
            if (this.dialogHelper.ShowModal(teamProjectDialog, viewModel, Language.GetLang(Language.Token.LANG_BIMPLUS_SYNC) ?? string.Empty))
            {
                try
                {
                    // Uses the team slug and project id the user picked, blocking until Bimplus
                    // answers.
                    var propertyTemplateId = AsyncHelper.RunSync(() => this.api.GetDefaultAttributeTemplateIdAsync(viewModel.TeamSlug, viewModel.ProjectId));

                    // A project without a default template id yields Failed, which looks the same
                    // to the caller as a cancel.
                    if (propertyTemplateId.HasValue)
                    {
                        return new TeamProjectResult(viewModel.DialogResult, viewModel.TeamSlug, viewModel.ProjectId, propertyTemplateId.Value);
                    }
                }
                catch (BimplusException bex)
                {
                    this.messageBoxService.Warn(bex.Message, Language.GetLang(Language.Token.LANG_BIMPLUS_FAILED_CONNECT_TO_PROJECT));
                }
            }

            // Reached on cancel, on a missing template id, or after the BimplusException warning.
            return TeamProjectResult.Failed;
        }

        /// <summary>
        /// If <see cref="SettingsOpenedEvent"/> is fired, the application disconnects from Bimplus.
        /// </summary>
        private Task OnSettingsOpenedAsync(SettingsOpenedEvent eventArgs, CancellationToken cancellationToken)
        {
            // Unsubscribing first means later SettingsOpenedEvents no longer reach this instance.
            Messenger.GlobalMessenger.UnsubscribeFrom<SettingsOpenedEvent>(this);

            return this.connectionService.DisconnectAsync(cancellationToken);
        }
    }
}
