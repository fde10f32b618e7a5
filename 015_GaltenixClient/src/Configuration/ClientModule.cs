using Desktop.Common;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Updates;

namespace Galtenix.Client.Configuration
{
    /// <summary>
    /// The client's own bindings: the start-up services that ClientApplication resolves (type discovery is bound
    /// once, in FrontendIntegrationModule).
    /// </summary>
    public sealed class ClientModule : IoCModule
    {
        public override void Load()
        {
            Bind<ICommandLineArgumentsProvider>().To<CommandLineArgumentsProvider>();
            // One updater per process: it holds the update blocker and answers status queries.
            Bind<IAppUpdater>().To<AppUpdater>().InSingletonScope();
            Bind<IApplicationExitProcedure>().To<GaltenixClientExitProcedure>();
        }
    }
}
