using System.Security;

namespace Desktop.Common.Dialogs.Password
{
    public interface IHavePassword
    {
        SecureString OldPassword { get; }
        SecureString NewPassword { get; }
        SecureString ConfirmNewPassword { get; }
    }
}
