using System;
using System.IO;
using System.Reflection;

namespace Galtenix.Client
{
    /// <summary>
    /// Installs the Revit add-in when Revit is on this machine. The installer is Revit's own
    /// assembly RevitPluginInstaller.dll beside the client (type Torvoza.Galtenix.RevitPluginInstaller,
    /// as the legacy menu loads it); without it there is nothing to install.
    /// </summary>
    public sealed class RevitPluginService
    {
        private const string InstallerAssembly = "RevitPluginInstaller.dll";
        private const string InstallerType = "Torvoza.Galtenix.RevitPluginInstaller";

        public void Install()
        {
            var path = Path.Combine(AppContext.BaseDirectory, InstallerAssembly);
            if (!File.Exists(path))
            {
                return;
            }

            var installer = Assembly.LoadFile(path).GetType(InstallerType, false, true);
            if (installer == null)
            {
                return;
            }

            var revitInstalled = (bool)installer.InvokeMember("IsAnyRevitProductInstalled", BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Static, null, null, Array.Empty<object>());
            if (revitInstalled)
            {
                installer.InvokeMember("Install", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static, null, null, Array.Empty<object>());
            }
        }
    }
}
