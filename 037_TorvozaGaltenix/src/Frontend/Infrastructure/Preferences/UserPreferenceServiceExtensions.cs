using System;
using System.Globalization;

namespace Frontend.Infrastructure.Preferences
{
    public static class UserPreferenceServiceExtensions
    {
        /// <summary>The preference as text; an empty string when it has none.</summary>
        public static string GetPreferenceValue(this IUserPreferenceService service, string key, string defaultValue = "") =>
            service.GetPreference(key, defaultValue) ?? defaultValue;

        public static bool GetPreferenceBool(this IUserPreferenceService service, string key, bool defaultValue = false) =>
            service.GetPreference(key, defaultValue);

        /// <summary>Null when the preference is not set or is no boolean.</summary>
        public static bool? GetPreferenceNullableBool(this IUserPreferenceService service, string key) =>
            service.GetPreference<bool?>(key, null);

        /// <summary>
        /// Converts a stored preference (registry values are text or numbers, database values
        /// text) to <typeparamref name="T"/>; booleans also read "1"/"0", "yes"/"no", "on"/"off".
        /// </summary>
        internal static T Convert<T>(object value, T defaultValue)
        {
            if (value == null || value == DBNull.Value)
                return defaultValue;
            if (value is T typed)
                return typed;

            var text = System.Convert.ToString(value, CultureInfo.InvariantCulture)?.Trim();
            if (string.IsNullOrEmpty(text))
                return defaultValue;

            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (target == typeof(bool))
                {
                    switch (text.ToLowerInvariant())
                    {
                        case "1": case "true": case "t": case "yes": case "y": case "on": return (T)(object)true;
                        case "0": case "false": case "f": case "no": case "n": case "off": return (T)(object)false;
                        default: return defaultValue;
                    }
                }

                return (T)System.Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return defaultValue;
            }
        }
    }
}
