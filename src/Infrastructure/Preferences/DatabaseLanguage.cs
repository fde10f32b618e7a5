using System.Globalization;

namespace Infrastructure.Preferences
{
    /// <summary>
    /// Reads the database preference "language" (a culture name such as "nb-NO").
    /// </summary>
    public sealed class DatabaseLanguage : IDatabaseLanguage
    {
        private readonly IDbPreferenceService preferences;

        public DatabaseLanguage(IDbPreferenceService preferences)
        {
            this.preferences = preferences;
        }

        public CultureInfo GetDefaultCultureInfo()
        {
            var language = preferences.GetPreference("language", string.Empty);
            if (!string.IsNullOrWhiteSpace(language))
            {
                try
                {
                    return CultureInfo.GetCultureInfo(language.Trim());
                }
                catch (CultureNotFoundException)
                {
                }
            }

            return CultureInfo.CurrentUICulture;
        }
    }
}
