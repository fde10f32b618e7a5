/*
 * Runs the password change flow: it shows the account screen, then shows a notice and ends the
 * whole process.
 */
using Frontend.WPF.Services;
using Infrastructure.Preferences;
using Languages;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Login
{
    public sealed class ChangePassword
    {
        private readonly IDbPreferenceService preferenceService;
        private readonly IMessageBoxService messageBox;

        public ChangePassword(IDbPreferenceService preferenceService, IMessageBoxService messageBox)
        {
            this.preferenceService = preferenceService;
            this.messageBox = messageBox;
        }

        public async Task StartAsync(CancellationToken cancellationToken = default)
        {
            // Awaited first, so the account screen finishes before the notice appears.
            await new AccountService(preferenceService).ShowAccountAsync(cancellationToken);
            messageBox.Inform(Language.GetLang("LANG_CHANGE_PASSWORD_NOTICE"), Language.GetLang("LANG_CHANGE_PASSWORD"));
            // Ends the process with code 0, so code after StartAsync never runs once the flow
            // completes. A cancellation or exception from the account step skips this exit.
            Environment.Exit(0);
        }
    }
}
