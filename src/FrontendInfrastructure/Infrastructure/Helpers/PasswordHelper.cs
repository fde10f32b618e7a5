using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// Converts passwords between plain strings and SecureString.
    /// </summary>
    public static class PasswordHelper
    {
        public static string ConvertToUnsecureString(SecureString securePassword)
        {
            if (securePassword == null)
            {
                return string.Empty;
            }

            var pointer = IntPtr.Zero;
            try
            {
                pointer = Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                return Marshal.PtrToStringUni(pointer) ?? string.Empty;
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }

        public static SecureString ConvertToSecureString(string password)
        {
            var secure = new SecureString();
            foreach (var c in password ?? string.Empty)
            {
                secure.AppendChar(c);
            }

            secure.MakeReadOnly();
            return secure;
        }
    }
}
