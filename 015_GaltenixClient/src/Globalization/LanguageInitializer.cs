using System.Globalization;
using System.Threading;
using Infrastructure.Preferences;

namespace Galtenix.Client.Globalization
{
    /// <summary>
    /// After the login: the texts are shown in the project's language (database preference
    /// "language", a culture name such as "nb-NO"); without one, or with an unknown one, the
    /// system's language stays.
    /// </summary>
    public sealed class LanguageInitializer
    {
        private readonly IDbPreferenceService preferences;

        public LanguageInitializer(IDbPreferenceService preferences)
        {
            this.preferences = preferences;
        }

        public void Initialize()
        {
            var language = preferences.GetPreference("language", string.Empty);
            if (string.IsNullOrWhiteSpace(language))
            {
                return;
            }

            CultureInfo culture;
            try
            {
                culture = CultureInfo.GetCultureInfo(language.Trim());
            }
            catch (CultureNotFoundException)
            {
                return;
            }

            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }
    }
}
