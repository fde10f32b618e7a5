namespace Frontend.Infrastructure.Preferences
{
    /// <summary>
    /// The signed-in user's preferences: the per-project registry key first, then the user's
    /// registry key, then the database preferences (Torvoza.Galtenix.Classes.BaseAppData).
    /// </summary>
    public interface IUserPreferenceService
    {
        /// <summary>The preference as <typeparamref name="T"/>; the default when it has none or its value is no <typeparamref name="T"/>.</summary>
        T GetPreference<T>(string key, T defaultValue = default);

        void SetUserPreferenceValue(string key, object value);

        void SetUserProjectPreferenceValue(string key, object value);
    }
}
