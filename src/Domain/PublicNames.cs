using System;

namespace Domain
{
    /// <summary>
    /// The public names of the domain types, as the report API names its resources: the type's
    /// name in the plural ("Item" gives "Items", "RoomTemplate" gives "RoomTemplates").
    /// </summary>
    public static class PublicNames
    {
        public static string ToPlural(string name, PublicNameCasingConvention casing)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A public name needs a name.", nameof(name));

            return ToCasing(Plural(name), casing);
        }

        /// <summary>The public name of the type in the plural ("ExistingEquipment" gives "ExistingEquipments").</summary>
        public static string GetPluralNameForType<T>() => ToPlural(typeof(T).Name, PublicNameCasingConvention.Pascal);

        /// <summary>English plural: "y" after a consonant gives "ies", a hissing end takes "es".</summary>
        private static string Plural(string name)
        {
            var lower = name.ToLowerInvariant();
            if (lower.Length > 1 && lower.EndsWith("y") && "aeiou".IndexOf(lower[lower.Length - 2]) < 0)
                return name.Substring(0, name.Length - 1) + "ies";

            if (lower.EndsWith("s") || lower.EndsWith("x") || lower.EndsWith("z") || lower.EndsWith("ch") || lower.EndsWith("sh"))
                return name + "es";

            return name + "s";
        }

        private static string ToCasing(string name, PublicNameCasingConvention casing)
        {
            switch (casing)
            {
                case PublicNameCasingConvention.Pascal:
                    return char.ToUpperInvariant(name[0]) + name.Substring(1);
                default:
                    throw new ArgumentOutOfRangeException(nameof(casing), casing, null);
            }
        }
    }
}
