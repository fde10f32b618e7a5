/*
 * Instead of changing the password, opens the localized LANG_FORGOT_PASSWORD_URL text through the
 * shell, ignores a Win32Exception from that launch and always returns false.
 */
using System.Windows;
using Domain;
using System.ComponentModel;
using System.Diagnostics;

namespace Torvoza.Galtenix.ViewModel
{
    internal class NoPasswordChangePersister : IUserDataPersister
    {
        public bool ChangePassword(string newPassword)
        {
            try
            {
                Process.Start(new ProcessStartInfo(Languages.Language.GetLang("LANG_FORGOT_PASSWORD_URL")) { UseShellExecute = true });
            }
            catch (Win32Exception) { }
            return false;
        }
    }
}
