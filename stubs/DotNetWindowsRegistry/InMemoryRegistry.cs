// Stands in for DotNetWindowsRegistry's in-memory registry: keys and values kept in dictionaries
// (names compared without case, like the Windows registry), for machines without a Windows registry.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace DotNetWindowsRegistry
{
    public class InMemoryRegistry : IRegistry
    {
        private readonly Dictionary<string, InMemoryRegistryKey> hives = new Dictionary<string, InMemoryRegistryKey>(StringComparer.OrdinalIgnoreCase);

        public IRegistryKey CurrentUser => Hive("HKEY_CURRENT_USER");

        public IRegistryKey LocalMachine => Hive("HKEY_LOCAL_MACHINE");

        public IRegistryKey OpenBaseKey(RegistryHive hive, RegistryView view)
        {
            switch (hive)
            {
                case RegistryHive.CurrentUser: return CurrentUser;
                case RegistryHive.LocalMachine: return LocalMachine;
                case RegistryHive.ClassesRoot: return Hive("HKEY_CLASSES_ROOT");
                case RegistryHive.Users: return Hive("HKEY_USERS");
                case RegistryHive.CurrentConfig: return Hive("HKEY_CURRENT_CONFIG");
                default: return Hive(hive.ToString());
            }
        }

        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            var key = Open(keyName);
            if (key == null)
            {
                return null;
            }

            return key.GetValue(valueName ?? string.Empty) ?? defaultValue;
        }

        public void SetValue(string keyName, string valueName, object value)
        {
            var parts = Split(keyName);
            IRegistryKey key = Hive(parts[0]);
            foreach (var part in parts.Skip(1))
            {
                key = key.CreateSubKey(part);
            }

            key.SetValue(valueName ?? string.Empty, value);
        }

        private InMemoryRegistryKey Hive(string name)
        {
            if (!hives.TryGetValue(name, out var hive))
            {
                hive = new InMemoryRegistryKey(name);
                hives[name] = hive;
            }

            return hive;
        }

        private IRegistryKey Open(string keyName)
        {
            var parts = Split(keyName);
            if (!hives.TryGetValue(parts[0], out var hive))
            {
                return null;
            }

            return parts.Length == 1 ? hive : hive.OpenSubKey(string.Join("\\", parts.Skip(1)));
        }

        private static string[] Split(string path) => path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
    }

    public sealed class InMemoryRegistryKey : IRegistryKey
    {
        private readonly Dictionary<string, InMemoryRegistryKey> subKeys = new Dictionary<string, InMemoryRegistryKey>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public InMemoryRegistryKey(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public IRegistryKey OpenSubKey(string name)
        {
            InMemoryRegistryKey key = this;
            foreach (var part in name.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!key.subKeys.TryGetValue(part, out key))
                {
                    return null;
                }
            }

            return key;
        }

        public IRegistryKey CreateSubKey(string subkey)
        {
            InMemoryRegistryKey key = this;
            foreach (var part in subkey.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!key.subKeys.TryGetValue(part, out var child))
                {
                    child = new InMemoryRegistryKey(key.Name + "\\" + part);
                    key.subKeys[part] = child;
                }

                key = child;
            }

            return key;
        }

        public string[] GetSubKeyNames() => subKeys.Keys.ToArray();

        public object GetValue(string name) => values.TryGetValue(name ?? string.Empty, out var value) ? value : null;

        public void SetValue(string name, object value) => values[name ?? string.Empty] = value;

        public void Dispose()
        {
        }
    }
}
