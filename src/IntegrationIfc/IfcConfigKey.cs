using System;

namespace Integration.Ifc
{
    /// <summary>
    /// The key that names a value of an IFC object in attribute mappings and import
    /// configurations: an attribute of the entity ("GlobalId") or a property as
    /// "property set.property" (see <see cref="IfcPropertyExtensions"/>). A value read from the
    /// object's type carries the prefix "Type:". The old form is the name alone, as the import
    /// configurations store it beside their own instance/type column.
    /// </summary>
    public static class IfcConfigKey
    {
        public const string TypePrefix = "Type:";

        /// <summary>The key of an attribute or "set.property" name of the object itself.</summary>
        public static string ToKey(string name)
        {
            return name;
        }

        /// <summary>Whether the key names a value of the object's type.</summary>
        public static bool IsTypeKey(string key)
        {
            return key != null && key.StartsWith(TypePrefix, StringComparison.Ordinal);
        }

        /// <summary>The name alone, without the type prefix.</summary>
        public static string ToOldFormat(string key)
        {
            return IsTypeKey(key) ? key.Substring(TypePrefix.Length) : key;
        }

        /// <summary>An old-form name is the key of the object's own value.</summary>
        public static string FromOldFormat(string name)
        {
            return ToKey(name);
        }

        /// <summary>The text shown for a key: its name; whether it is a type value is shown apart.</summary>
        public static string KeyToLabel(string key)
        {
            return ToOldFormat(key);
        }
    }
}
