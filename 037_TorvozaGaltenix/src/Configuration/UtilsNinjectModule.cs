using Desktop.Common;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Preferences;
using Frontend.WPF.Utils;
using Infrastructure.ORM;
using Infrastructure.Preferences;
using Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.Configuration
{
    public class UtilsNinjectModule : IoCModule
    {
        public override void Load()
        {
            this.Bind<IUiThreadMarshaller>().To<UiThreadMarshaller>();

            // Both preference services are the current project's application data, read at each
            // request.
            this.Bind<IUserPreferenceService>().ToMethod(_ => GetUserPreferenceService());
            this.Bind<IDbPreferenceService>().ToMethod(_ => GetDbPreferenceService());

            // A new decimal-digits provider is created per request.
            this.Bind<IAttributeDecimalDigitsProvider>().To<AttributeDecimalDigitsProvider>();
        }

        private static IUserPreferenceService GetUserPreferenceService() => ProjectBase.CurrentInstance.AppData;

        private static IDbPreferenceService GetDbPreferenceService() => ProjectBase.CurrentInstance.AppData;
    }
}
