using System.Globalization;

namespace Languages
{
    /// <summary>
    /// The culture of the current thread's user interface, which the start-up sets from the
    /// chosen language (AppControl.SetLanguage).
    /// </summary>
    public class CurrentUICultureProvider : ICultureProvider
    {
        public CultureInfo GetCulture()
        {
            return CultureInfo.CurrentUICulture;
        }
    }
}
