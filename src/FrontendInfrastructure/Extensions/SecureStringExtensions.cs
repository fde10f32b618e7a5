using System.Security;
using Infrastructure.Helpers;

namespace Frontend.Infrastructure.Extensions
{
    public static class SecureStringExtensions
    {
        /// <summary>
        /// A read-only SecureString holding the text (empty for null).
        /// </summary>
        public static SecureString ConvertToSecureString(this string text)
        {
            var secure = new SecureString();
            foreach (var c in text ?? string.Empty)
                secure.AppendChar(c);
            secure.MakeReadOnly();
            return secure;
        }
    
        /// <summary>
        /// The plain text of the SecureString (empty for null).
        /// </summary>
        public static string ConvertToUnsecureString(this SecureString secure)
            => PasswordHelper.ConvertToUnsecureString(secure);
    }
}
