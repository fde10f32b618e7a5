using System;
using System.Globalization;

namespace Frontend.Infrastructure.Registry
{
    /// <summary>
    /// The client's settings in the Windows registry (by default under
    /// HKEY_CURRENT_USER\Software\galtenix). A missing value reads as the default given.
    /// </summary>
    public static class Registry
    {
        private const string DefaultPath = "HKEY_CURRENT_USER\\Software\\galtenix";

        public static string ReadString(Key key) => ReadValue(key)?.ToString() ?? string.Empty;

        public static string[] ReadStringArray(Key key) => ReadValue(key) as string[] ?? Array.Empty<string>();

        public static int ReadInt(Key key, int defaultValue = 0)
        {
            var value = ReadValue(key);
            return value != null && int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out var number)
                ? number
                : defaultValue;
        }

        public static bool ReadBoolean(Key key) => ReadInt(key, 0) != 0;

        /// <summary>
        /// True unless the value is there and is 0.
        /// </summary>
        public static bool ReadBooleanDefaultTrue(Key key) => ReadInt(key, 1) != 0;

        public static void WriteString(Key key, string value) =>
            SetValue(key, value ?? string.Empty, Microsoft.Win32.RegistryValueKind.String);

        public static void WriteStringArray(Key key, string[] values) =>
            SetValue(key, values ?? Array.Empty<string>(), Microsoft.Win32.RegistryValueKind.MultiString);

        public static void WriteInt(Key key, int value) =>
            SetValue(key, value, Microsoft.Win32.RegistryValueKind.DWord);

        public static void WriteBoolean(Key key, bool value) => WriteInt(key, value ? 1 : 0);

        // Off Windows there is no registry: every value reads as missing and a write keeps nothing.
        private static object ReadValue(Key key) => OperatingSystem.IsWindows() ? Microsoft.Win32.Registry.GetValue(key.Path, key.RegistryKey, null) : null;

        private static void SetValue(Key key, object value, Microsoft.Win32.RegistryValueKind kind)
        {
            if (OperatingSystem.IsWindows())
                Microsoft.Win32.Registry.SetValue(key.Path, key.RegistryKey, value, kind);
        }

        /// <summary>
        /// A registry value: its name, its key path, and whether it is left out of settings
        /// exports.
        /// </summary>
        public sealed class Key
        {
            public static readonly Key ServerName = new Key("ServerName");
            public static readonly Key ServerList = new Key("ServerList");
            public static readonly Key Database = new Key("Database");
            public static readonly Key DatabaseList = new Key("DatabaseList");
            public static readonly Key Username = new Key("Username");
            public static readonly Key DefaultListPageSize = new Key("DefaultListPageSize");
            public static readonly Key ExportImageSize = new Key("ExportImageSize");
            public static readonly Key GaltenixLinkRoomLastLevel = new Key("GaltenixLinkRoomLastLevel");
            public static readonly Key GaltenixRoomFilter = new Key("GaltenixRoomFilter");
            public static readonly Key GaltenixRoomFilterField = new Key("GaltenixRoomFilterField");
            public static readonly Key UpdateRoomWhenLink = new Key("UpdateRoomWhenLink");
            public static readonly Key ArticleSyncUploadFamilyFiles = new Key("ArticleSyncUploadFamilyFiles");
            public static readonly Key ArticleConfiguration = new Key("ArticleConfiguration");
            public static readonly Key OccurrenceConfiguration = new Key("OccurrenceConfiguration");
            public static readonly Key RoomConfiguration = new Key("RoomConfiguration");
            public static readonly Key SystemConfiguration = new Key("SystemConfiguration");

            public Key(string registryKey, bool notExportable = false, string path = DefaultPath)
            {
                RegistryKey = registryKey;
                NotExportable = notExportable;
                Path = path;
            }

            public string RegistryKey { get; }

            public bool NotExportable { get; }

            public string Path { get; }

            /// <summary>
            /// The same value under a name with the prefix in front.
            /// </summary>
            public Key WithPrefix(string prefix) => new Key(prefix + RegistryKey, NotExportable, Path);
        }
    }
}
