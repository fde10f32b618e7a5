// Stands in for DotNetWindowsRegistry's WindowsRegistry: forwards each call to Microsoft.Win32.Registry.
using Microsoft.Win32;

namespace DotNetWindowsRegistry
{
    public class WindowsRegistry : IRegistry
    {
        public IRegistryKey CurrentUser => new WindowsRegistryKey(Registry.CurrentUser);

        public IRegistryKey LocalMachine => new WindowsRegistryKey(Registry.LocalMachine);

        public IRegistryKey OpenBaseKey(RegistryHive hive, RegistryView view) => new WindowsRegistryKey(RegistryKey.OpenBaseKey(hive, view));

        public object GetValue(string keyName, string valueName, object defaultValue) => Registry.GetValue(keyName, valueName, defaultValue);

        public void SetValue(string keyName, string valueName, object value) => Registry.SetValue(keyName, valueName, value);
    }

    /// <summary>A Microsoft.Win32.RegistryKey behind IRegistryKey.</summary>
    public sealed class WindowsRegistryKey : IRegistryKey
    {
        private readonly RegistryKey key;

        public WindowsRegistryKey(RegistryKey key)
        {
            this.key = key;
        }

        public string Name => key.Name;

        public IRegistryKey OpenSubKey(string name)
        {
            var subKey = key.OpenSubKey(name);
            return subKey == null ? null : new WindowsRegistryKey(subKey);
        }

        public IRegistryKey CreateSubKey(string subkey) => new WindowsRegistryKey(key.CreateSubKey(subkey));

        public string[] GetSubKeyNames() => key.GetSubKeyNames();

        public object GetValue(string name) => key.GetValue(name);

        public void SetValue(string name, object value) => key.SetValue(name, value);

        public void Dispose() => key.Dispose();
    }
}
