/*
 * Code-behind of the change-password window. It exposes the three password boxes as SecureString
 * values through IHavePassword, which the view model reads from its command parameter.
 */
using Frontend.WPF.Dialogs;
using System.Security;
using System.Windows.Controls;

namespace Desktop.Common.Dialogs.Password
{
    /// <summary>
    /// Interaction logic for ChangePasswordDialog.xaml
    /// </summary>
    public partial class ChangePasswordDialog : DialogWindow, IHavePassword
    {
        public ChangePasswordDialog()
            : base(OwnerType.Self)
        {
            InitializeComponent();
        }

        public SecureString OldPassword => OldPasswordPasswordBox.SecurePassword;

        public SecureString NewPassword => NewPasswordPasswordBox.SecurePassword;

        public SecureString ConfirmNewPassword => ConfirmNewPasswordPasswordBox.SecurePassword;
    }
}
