using System.Globalization;

namespace Languages
{
    /// <summary>
    /// Gives the culture that texts, dates and numbers are shown in.
    /// </summary>
    public interface ICultureProvider
    {
        CultureInfo GetCulture();
    }
}
