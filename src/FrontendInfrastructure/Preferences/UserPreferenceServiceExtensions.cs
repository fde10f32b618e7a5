namespace Frontend.Infrastructure.Preferences
{
    public static class UserPreferenceServiceExtensions
    {
        /// <summary>
        /// The preference as text; the default when it has none.
        /// </summary>
        public static string GetPreferenceValue(this IUserPreferenceService service, string key, string defaultValue = "")
            => service.GetPreference<string>(key, defaultValue) ?? defaultValue;

        public static bool GetPreferenceBool(this IUserPreferenceService service, string key, bool defaultValue)
            => service.GetPreference(key, defaultValue);

        /// <summary>
        /// Null when the preference is not set or is no boolean.
        /// </summary>
        public static bool? GetPreferenceNullableBool(this IUserPreferenceService service, string key)
            => service.GetPreference<bool?>(key, null);
    }
}
