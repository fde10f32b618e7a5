/*
 * Registers Ninject bindings for registry access, the async helper, app settings, report settings
 * and the item cache. The cache and report bindings use ToMethod, so each resolution reads
 * ProjectBase.CurrentInstance at that moment rather than when the module loads. Both cache
 * interfaces resolve to the same Cache object.
 */
using Domain;
using Frontend.Controls.WPF.MultiThreading;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Registry;
using Frontend.WPF.ClientConfiguration;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.WPF;

namespace Torvoza.Galtenix.Configuration
{
    public class CsLibraryNinjectModule : IoCModule
    {
        public override void Load()
        {
            this.Bind<IRegistryProvider>().ToMethod(GetIRegistryProvider);
            this.Bind<IAsyncHelper>().To<AsyncController>();
            this.Bind<IAppSettings>().To<AppSettings>();
            this.Bind<IItemCache>().ToMethod(GetItemCache);
            this.Bind<Frontend.Infrastructure.INotThreadSafeItemCache>().ToMethod(c => ProjectBase.CurrentInstance.Cache);
            this.Bind<IReportSettings>().ToMethod(c => ProjectBase.CurrentInstance.AppData);
        }

        private static IItemCache GetItemCache(Ninject.Activation.IContext ct)
        {
            return ProjectBase.CurrentInstance.Cache;
        }

        private static IRegistryProvider GetIRegistryProvider(Ninject.Activation.IContext ct)
        {
            // Resolves IProject from the same kernel on every request, so IProject must already be
            // bound when an IRegistryProvider is requested; a new RegistryProvider is built each
            // time.
            return new RegistryProvider(ct.Kernel.Get<IProject>());
        }
    }
}
