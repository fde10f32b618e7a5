using System.Globalization;

namespace Infrastructure.Preferences
{
    /// <summary>
    /// The language set for the database (preference "language").
    /// </summary>
    public interface IDatabaseLanguage
    {
        /// <summary>
        /// The culture of the database's language; the current UI culture when none or an unknown one is set.
        /// </summary>
        CultureInfo GetDefaultCultureInfo();
    }
}
