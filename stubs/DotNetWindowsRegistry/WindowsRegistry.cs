// Stands in for DotNetWindowsRegistry's WindowsRegistry: forwards each call to Microsoft.Win32.Registry.
using Microsoft.Win32;

namespace DotNetWindowsRegistry
{
    public class WindowsRegistry : IRegistry
    {
        public RegistryKey CurrentUser => Registry.CurrentUser;

        public RegistryKey LocalMachine => Registry.LocalMachine;

        public RegistryKey OpenBaseKey(RegistryHive hive, RegistryView view) => RegistryKey.OpenBaseKey(hive, view);

        public object GetValue(string keyName, string valueName, object defaultValue) => Registry.GetValue(keyName, valueName, defaultValue);

        public void SetValue(string keyName, string valueName, object value) => Registry.SetValue(keyName, valueName, value);
    }
}
