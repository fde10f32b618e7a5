// Stands in for DotNetWindowsRegistry's IRegistry (a package no registry serves here):
// the registry behind an interface, so it can be bound in the IoC container and replaced
// by InMemoryRegistry where there is no Windows registry.
using Microsoft.Win32;

namespace DotNetWindowsRegistry
{
    public interface IRegistry
    {
        IRegistryKey CurrentUser { get; }

        IRegistryKey LocalMachine { get; }

        IRegistryKey OpenBaseKey(RegistryHive hive, RegistryView view);

        /// <summary>keyName is the full path starting with the hive, e.g. HKEY_CURRENT_USER\Software\X.</summary>
        object GetValue(string keyName, string valueName, object defaultValue);

        void SetValue(string keyName, string valueName, object value);
    }
}
