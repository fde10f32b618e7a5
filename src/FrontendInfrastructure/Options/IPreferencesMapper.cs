using Infrastructure.Preferences;

namespace Frontend.Infrastructure.Options
{
    /// <summary>
    /// Reads a set of options from the database preferences.
    /// </summary>
    public interface IPreferencesMapper<out TOptions>
    {
        TOptions ToOptions(IDbPreferenceService service);
    }
}
