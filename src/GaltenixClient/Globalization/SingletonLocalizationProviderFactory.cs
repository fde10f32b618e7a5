using System.Globalization;
using System.Threading;
using Frontend.WPF;

namespace Galtenix.Client.Globalization
{
    /// <summary>
    /// The client's localization: one provider for the process, fixed to the UI culture of the
    /// thread that asked for it first.
    /// </summary>
    public static class SingletonLocalizationProviderFactory
    {
        private static ILocalizationProvider currentUIThreadProvider;

        public static ILocalizationProvider CreateCurrentUIThreadProvider()
        {
            return currentUIThreadProvider ??= new FixedCultureProvider(Thread.CurrentThread.CurrentUICulture);
        }

        private sealed class FixedCultureProvider : ILocalizationProvider
        {
            private readonly CultureInfo culture;

            public FixedCultureProvider(CultureInfo culture)
            {
                this.culture = culture;
            }

            public CultureInfo GetCulture() => culture;
        }
    }
}
