// Stands in for DotNetWindowsRegistry's IRegistryKey: one registry key, as Microsoft.Win32.RegistryKey offers it.
using System;

namespace DotNetWindowsRegistry
{
    public interface IRegistryKey : IDisposable
    {
        string Name { get; }

        /// <summary>Null when the subkey does not exist.</summary>
        IRegistryKey OpenSubKey(string name);

        IRegistryKey CreateSubKey(string subkey);

        string[] GetSubKeyNames();

        /// <summary>An empty name reads the key's default value; null when the value does not exist.</summary>
        object GetValue(string name);

        void SetValue(string name, object value);
    }
}
