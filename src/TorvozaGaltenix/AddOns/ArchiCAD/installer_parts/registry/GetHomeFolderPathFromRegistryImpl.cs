/*
 * Finds an ArchiCAD instance's home folder by reading the executable path stored under its
 * registry subkey.
 */
using System.IO;
using Infrastructure;
using Integration.Concepts.Syntax;
using Microsoft.Win32;

namespace Torvoza.Galtenix.AddOns.ArchiCAD.installer_parts.registry
{
    internal class GetHomeFolderPathFromRegistryImpl
    {
        private readonly RegistryKey productKey;

        public GetHomeFolderPathFromRegistryImpl(RegistryKey productKey)
        {
            this.productKey = productKey;
        }

        /// <summary>
        /// Reads the subkey's default value as the executable path, requires that file to exist,
        /// and returns its directory, for example "C:\AC\app.exe" gives "C:\AC". A missing subkey,
        /// blank value or missing file logs a warning and returns Nothing. An empty directory name
        /// returns Nothing without a log.
        /// </summary>
        public Maybe<string> GetHomeFolderPath(string acInstanceName)
        {
            string exePath;
            using (RegistryKey instanceKey = productKey.OpenSubKey(acInstanceName))
            {
                exePath = instanceKey == null ? null : (string)instanceKey.GetValue(string.Empty);
            }
            if (string.IsNullOrWhiteSpace(exePath))
            {
                GaltenixLogger.LogWarning<GetHomeFolderPathFromRegistryImpl>("Unable to get path from AC executable");
                return Maybe<string>.Nothing;
            }

            if (!File.Exists(exePath))
            {
                GaltenixLogger.LogWarning<GetHomeFolderPathFromRegistryImpl>("Cannot find AC executable");
                return Maybe<string>.Nothing;
            }

            string acHomeFolder = Path.GetDirectoryName(exePath);
            if (!string.IsNullOrWhiteSpace(acHomeFolder))
            {
                return Maybe.AThing(acHomeFolder);
            }

            return Maybe<string>.Nothing;
        }
    }
}
