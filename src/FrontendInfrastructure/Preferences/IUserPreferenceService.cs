using Infrastructure.Preferences;

namespace Frontend.Infrastructure.Preferences
{
    /// <summary>
    /// The user's preferences: read from the per-project registry key, the user-wide registry key,
    /// then the database preferences, then the default given; written to the registry.
    /// </summary>
    public interface IUserPreferenceService
    {
        object GetPreference(string key, object defaultValue);

        void SetUserPreferenceValue(string key, object value);

        void SetUserProjectPreferenceValue(string key, object value);

        /// <summary>
        /// The preference as <typeparamref name="T"/>; the default when it has none or its text is no
        /// <typeparamref name="T"/> (booleans also read "1"/"0", "yes"/"no", "on"/"off").
        /// </summary>
        T GetPreference<T>(string key, T defaultValue = default)
            => new StoredPreference(GetPreference(key, (object)defaultValue)).GetPreference(key, defaultValue);

        /// <summary>
        /// A value already read, handed to the conversion of <see cref="DbPreferenceServiceExtensions"/>.
        /// </summary>
        private sealed class StoredPreference : IDbPreferenceService
        {
            private readonly object value;

            public StoredPreference(object value)
            {
                this.value = value;
            }

            public object GetDatabasePreference(string key, object defaultValue) => value;

            public void SetDatabasePreferenceValue(string key, string value) => throw new System.NotSupportedException();
        }
    }
}
