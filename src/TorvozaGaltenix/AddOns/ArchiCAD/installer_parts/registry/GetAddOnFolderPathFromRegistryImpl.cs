/*
 * Reads an instance's add-on folder path from the registry, using a product key held from
 * construction and opened fresh for each call; the value is wrapped in Maybe and handed to the
 * folder lookup.
 */
using System.IO;
using Infrastructure;
using Integration.Concepts.Syntax;
using Microsoft.Win32;

namespace Torvoza.Galtenix.AddOns.ArchiCAD.installer_parts.registry
{
    internal class GetAddOnFolderPathFromRegistryImpl
    {
        /// <summary>
        /// Never disposed here, so it must stay open for every call.
        /// </summary>
        private readonly RegistryKey productKey;

        public GetAddOnFolderPathFromRegistryImpl(RegistryKey productKey)
        {
            this.productKey = productKey;
        }

        /// <summary>
        /// Reads the "Actual Path" value under the instance's "Add-On Manager" subkey. A missing
        /// subkey or value gives Nothing.
        /// </summary>
        public Maybe<string> GetAddOnFolderPath(string acInstanceName)
        {
            // Both subkeys are disposed before the method returns.
            using (var acInstanceKey = productKey.OpenSubKey(acInstanceName))
            using (var addOnKey = acInstanceKey?.OpenSubKey("Add-On Manager"))
            if (addOnKey != null)
            {
                // The cast throws if the value is stored as a non-string kind, such as a DWORD.
                string actualPath = (string)addOnKey.GetValue("Actual Path");
                if (actualPath != null)
                {
                    return Maybe.AThing(actualPath);
                }
            }

            return Maybe<string>.Nothing;
        }
    }
}
