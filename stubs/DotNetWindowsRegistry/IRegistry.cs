// Stands in for DotNetWindowsRegistry's IRegistry (a package no registry serves here):
// the Windows registry behind an interface, so it can be bound in the IoC container.
using Microsoft.Win32;

namespace DotNetWindowsRegistry
{
    public interface IRegistry
    {
        RegistryKey CurrentUser { get; }

        RegistryKey LocalMachine { get; }

        RegistryKey OpenBaseKey(RegistryHive hive, RegistryView view);

        object GetValue(string keyName, string valueName, object defaultValue);

        void SetValue(string keyName, string valueName, object value);
    }
}
