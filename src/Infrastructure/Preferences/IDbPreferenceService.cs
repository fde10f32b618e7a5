using System;
using System.Globalization;

namespace Infrastructure.Preferences
{
    /// <summary>
    /// The preferences stored in the database for all users (table <c>preferences</c>).
    /// </summary>
    public interface IDbPreferenceService
    {
        /// <summary>
        /// The preference's value, or <paramref name="defaultValue"/> when it has none.
        /// </summary>
        object GetDatabasePreference(string key, object defaultValue);

        void SetDatabasePreferenceValue(string key, string value);
    }

    public static class DbPreferenceServiceExtensions
    {
        /// <summary>
        /// The name of the classification the project's technical database (systems and
        /// components) follows, e.g. "TFM 3451:2009"; empty when none is set.
        /// </summary>
        public static string GetTbdClassificationCode(this IDbPreferenceService service)
        {
            return service.GetPreference("tdb-classification-code", string.Empty);
        }

        /// <summary>
        /// The preference's value as <typeparamref name="T"/>; the default when it has none or its
        /// text is no <typeparamref name="T"/> (booleans also read "1"/"0", "yes"/"no", "on"/"off").
        /// </summary>
        public static T GetPreference<T>(this IDbPreferenceService service, string key, T defaultValue = default)
        {
            var value = service.GetDatabasePreference(key, defaultValue);
            if (value == null || value == DBNull.Value)
                return defaultValue;
            if (value is T typed)
                return typed;

            var text = Convert.ToString(value, CultureInfo.InvariantCulture)?.Trim();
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

                return (T)Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return defaultValue;
            }
        }
    }
}
