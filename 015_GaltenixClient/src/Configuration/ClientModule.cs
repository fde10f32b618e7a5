using Desktop.Common;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Updates;
using Infrastructure.TypeDiscovery;

namespace Galtenix.Client.Configuration
{
    /// <summary>
    /// The client's own bindings: the start-up services that ClientApplication resolves.
    /// </summary>
    public sealed class ClientModule : IoCModule
    {
        public override void Load()
        {
            Bind<ITypeDiscoverer>().To<TypeDiscoverer>().InSingletonScope();
            Bind(typeof(IInstancesOf<>)).To(typeof(InstancesOf<>));
            Bind<ICommandLineArgumentsProvider>().To<CommandLineArgumentsProvider>();
            // One updater per process: it holds the update blocker and answers status queries.
            Bind<IAppUpdater>().To<AppUpdater>().InSingletonScope();
            Bind<IApplicationExitProcedure>().To<GaltenixClientExitProcedure>();
        }
    }
}
