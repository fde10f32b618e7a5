/*
 * Builds the multi-line "Environment" text attached to a bug. It combines the client product name
 * and version read from the entry assembly's file version info, how the client was installed, the
 * server version, module and extra details from IEnvironmentInformation, and OS, architecture and
 * runtime details from RuntimeInformation. The layout of the result comes from
 * TaggedStringBuilder, using the separators set below.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

using Infrastructure;

namespace Frontend.Infrastructure.BugReporting
{
    internal class EnvironmentDescriptionFactory
    {
        /// <summary>
        /// GetEntryAssembly can return null when the process has no managed entry point, so this
        /// assembly is used instead to keep Location and the version lookup working.
        /// </summary>
        private static readonly Assembly EntryAssembly = Assembly.GetEntryAssembly() ?? typeof(EnvironmentDescriptionFactory).Assembly;

        public string CreateEnvironmentDescription(IEnvironmentInformation information)
        {
            // The installer is inferred solely from the presence of an Update.exe file and is
            // reported as "Squirrel" or "MSI / Other".
            var installer = IsInstalledBySquirrel() ? "Squirrel" : "MSI / Other";

            var versionFile = System.Diagnostics.FileVersionInfo.GetVersionInfo(EntryAssembly.Location);

            var environmentBuilder = new TaggedStringBuilder("", "", "")
            {
                TagSuffix = ": ",
                EntrySeparator = ", ",
                TagSeparator = System.Environment.NewLine
            };
            
            environmentBuilder.Add("Client", $"{versionFile.ProductName}({versionFile.ProductVersion}) {installer}");
            // information may be null; each missing value is then shown as a fixed placeholder
            // such as "No Server Version" instead of being dropped.
            environmentBuilder.Add("Client", information?.ServerVersion ?? "No Server Version");
            environmentBuilder.Add("Client", information?.AdditionalInformation ?? "No Additional Information");
            environmentBuilder.Add("Client", information?.Module ?? "No Module");
            environmentBuilder.Add("OS", RuntimeInformation.OSDescription);
            environmentBuilder.Add("OS", $"OS Architecture {RuntimeInformation.OSArchitecture}");
            environmentBuilder.Add("OS", $"Process Architecture {RuntimeInformation.ProcessArchitecture}");
            environmentBuilder.Add("OS", RuntimeInformation.FrameworkDescription);

            return environmentBuilder.ToString();
        }

        /// <summary>
        /// Checks for Update.exe one directory above the entry assembly's folder. For example, an
        /// assembly in a version subfolder under the install root is reported as Squirrel only if
        /// Update.exe sits in that root.
        /// </summary>
        private static bool IsInstalledBySquirrel()
        {
            string? directoryName = Path.GetDirectoryName(EntryAssembly.Location);
            if(string.IsNullOrEmpty(directoryName))
            {
                // When the location has no directory part (for example, an empty Location), the
                // problem is logged and the installer is reported as "MSI / Other" instead of
                // throwing.
                GaltenixLogger.LogError(typeof(EnvironmentDescriptionFactory), "Cannot get directory name from assembly location '{0}'.", EntryAssembly.Location);
                return false;
            }

            return File.Exists(Path.Combine(directoryName, "..", "Update.exe"));
        }
    }
}
