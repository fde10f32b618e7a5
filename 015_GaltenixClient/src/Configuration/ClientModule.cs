using Desktop.Common;
using Desktop.Common.Connection.Infrastructure;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Updates;
using Infrastructure.Data;
using Infrastructure.TypeDiscovery;
using Ninject;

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
            // The executer chooses the SQL proxy or the direct connection on each call (by
            // SqlProxyServerOptions.IsSqlProxyEnabled), so one binding serves both logins; the
            // OIDC login resolves it before a project is open.
            Bind<ISqlExecuter>().To<SqlExecuter>();
            Bind<ISqlReadExecuter>().To<SqlExecuter>();
            // The direct connection is the current project's.
            Bind<ISqlConnection>().ToMethod(context => context.Kernel.Get<SqlConnection>());
            Bind<ISqlQueryErrorHandler>().To<UISqlQueryErrorHandler>();
        }
    }
}
