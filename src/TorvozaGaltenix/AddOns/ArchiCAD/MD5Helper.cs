using System;
using System.Security.Cryptography;

namespace Torvoza.Galtenix.AddOns.ArchiCAD
{
    /// <summary>
    /// Makes the MD5 hash the installer compares add-on files with.
    /// </summary>
    public static class MD5Helper
    {
        /// <summary>
        /// Throws InvalidOperationException, with the reason, when this machine offers no MD5
        /// (for example where only FIPS-approved algorithms are allowed).
        /// </summary>
        public static MD5 Create()
        {
            try
            {
                return MD5.Create();
            }
            catch (Exception e) when (e is PlatformNotSupportedException || e is CryptographicException || e is System.Reflection.TargetInvocationException)
            {
                throw new InvalidOperationException("The MD5 hash algorithm is not available on this computer: " + e.Message, e);
            }
        }
    }
}
