using System.Globalization;
using System.Threading;
using Infrastructure.Preferences;

namespace Galtenix.Client.Globalization
{
    /// <summary>
    /// After the login: the texts are shown in the project's language (the database language,
    /// <see cref="IDatabaseLanguage"/>); without one, or with an unknown one, the system's language stays.
    /// </summary>
    public sealed class LanguageInitializer
    {
        private readonly IDatabaseLanguage databaseLanguage;

        public LanguageInitializer(IDatabaseLanguage databaseLanguage)
        {
            this.databaseLanguage = databaseLanguage;
        }

        public void Initialize()
        {
            var culture = databaseLanguage.GetDefaultCultureInfo();
            if (Equals(culture, CultureInfo.CurrentUICulture))
            {
                return;
            }

            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }
    }
}
