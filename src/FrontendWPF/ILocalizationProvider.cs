using Languages;

namespace Frontend.WPF
{
    /// <summary>
    /// The culture a WPF application shows its texts, numbers and dates in.
    /// </summary>
    public interface ILocalizationProvider : ICultureProvider
    {
    }
}
