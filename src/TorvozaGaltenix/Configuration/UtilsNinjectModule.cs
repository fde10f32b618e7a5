/*
 * Binds the UI-thread marshaller and the attribute decimal-digits provider to their
 * implementations; both are transient, so each consumer gets its own instance.
 */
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

            // The preference services are bound once, by SharedCsLibraryModule.

            this.Bind<IAttributeDecimalDigitsProvider>().To<AttributeDecimalDigitsProvider>();
        }
    }
}
