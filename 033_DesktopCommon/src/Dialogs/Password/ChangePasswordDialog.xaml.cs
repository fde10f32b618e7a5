using Frontend.WPF.Dialogs;
using System.Security;
using System.Windows.Controls;

namespace Desktop.Common.Dialogs.Password
{
    public interface IHavePassword
    {
        SecureString OldPassword { get; }
        SecureString NewPassword { get; }
        SecureString ConfirmNewPassword { get; }
    }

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
