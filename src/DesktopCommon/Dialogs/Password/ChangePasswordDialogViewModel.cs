/*
 * Drives the change-password dialog. OkCommand receives the dialog itself, reads its passwords
 * through IHavePassword and runs the checks in order: old password (only when ShowOldPassword is
 * set), new password equal to its confirmation, then the strength rule. Only after these checks
 * does it ask the user object to change the password. Any failed check shows an error and leaves
 * the dialog open. Only a successful change sets DialogResult to true before closing.
 */
using Domain;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Extensions;
using Frontend.WPF.Services;
using Frontend.WPF.ViewModel;
using Infrastructure;
using Infrastructure.Helpers;
using System.Windows;

namespace Desktop.Common.Dialogs.Password
{
    public class ChangePasswordDialogViewModel : ViewModelBase
    {
        private readonly IUser user;
        private readonly PasswordCheck pwCheck;
        private readonly IMessageBoxService messageBoxService;
        private object closeOnEnter;

        public ChangePasswordDialogViewModel(IUser user, PasswordCheck pwCheck, IMessageBoxService messageBoxService)
        {
            this.user = user;
            this.pwCheck = pwCheck;
            this.messageBoxService = messageBoxService;

            OkCommand = new DelegateCommand(Ok);
            CancelCommand = new DelegateCommand(Cancel);
            // Starts false, so Cancel and any other close except a successful Ok report no change.
            DialogResult = false;
        }

        public bool ShowOldPassword { get; set; }

        /// <summary>
        /// The two focus flags are always opposites, both chosen by ShowOldPassword.
        /// </summary>
        public bool IsOldPasswordFocused => ShowOldPassword;

        public bool IsNewPasswordFocused => !ShowOldPassword;

        public string Title => Languages.Language.GetLang("LANG_CHANGE_PASSWORD");

        public DelegateCommand OkCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public string HelpText => Languages.Language.GetLang("LANG_YOU_HAVE_TO_CHANGE_PASSWORD", pwCheck.MinimumLength);

        public object CloseOnEnter
        {
            get => closeOnEnter;

            set
            {
                closeOnEnter = value;
                Notify(nameof(CloseOnEnter));
            }
        }

        private void Cancel() => Close();

        private void Ok(object passwordDialog)
        {
            // A parameter that is not an IHavePassword is ignored without any message.
            if (!(passwordDialog is IHavePassword passwordDialogWithPassword))
            {
                return;
            }

            if (ShowOldPassword)
            {
                // The typed old password is hashed together with the user name by the same helper
                // that stores the new hash after a change, then compared with the stored hash.
                var userPasswordHash = user.PasswordHash;
                var oldPasswordHash = Utils.UsernameAndPasswordMd5(
                    user.UserName,
                    passwordDialogWithPassword.OldPassword.ConvertToUnsecureString());

                if (userPasswordHash != oldPasswordHash)
                {
                    messageBoxService.Error(Languages.Language.GetLang("LANG_OLD_PASSWORD_NOT_CORRECT"));
                    return;
                }
            }

            var password = passwordDialogWithPassword.NewPassword.ConvertToUnsecureString();
            var confirmPassword = passwordDialogWithPassword.ConfirmNewPassword.ConvertToUnsecureString();

            if (password != confirmPassword)
            {
                messageBoxService.Error(Languages.Language.GetLang("LANG_NEW_CONFIRM_PASSWORD_NOT_CORRECT"));
                return;
            }

            if (!pwCheck.IsStrongPassword(password))
            {
                messageBoxService.Error(HelpText);
                return;
            }

            // If the user object refuses the change, nothing is reported here and the dialog stays
            // open.
            if (!user.ChangePassword(password))
            {
                return;
            }

            // The stored hash is updated only after ChangePassword succeeded, so a later
            // old-password check compares against the new password.
            user.PasswordHash = Utils.UsernameAndPasswordMd5(user.UserName, password);
            messageBoxService.Inform(
                Languages.Language.GetLang("LANG_PASSWORD_CHANGED_SUCCESSFULLY"),
                Languages.Language.GetLang("LANG_CHANGE_PASSWORD"));
            DialogResult = true;
            Close();
        }
    }
}
