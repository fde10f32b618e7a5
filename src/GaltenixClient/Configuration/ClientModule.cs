using Desktop.Common;
using Desktop.Common.Connection.Infrastructure;
using Desktop.Common.MainViews;
using Desktop.Common.Warmups;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Analytics;
using Frontend.Infrastructure.BugReporting;
using Frontend.Infrastructure.Data;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Login;
using Frontend.Infrastructure.Updates;
using Galtenix.Client.MainViews.ViewTypes;
using Infrastructure.Data;
using Infrastructure.TypeDiscovery;
using Ninject;
using Ninject.Activation;
using System;
using System.Linq;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Services;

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
            Bind(typeof(IWarmUpService<>)).To(typeof(WarmUpService<>));

            // The login: both methods go through one service; the client's projects are the
            // legacy layer's, over its application data.
            Bind<IProjectBuilder>().To<ClientProjectBuilder>();
            Bind<IProjectLoginWithConnectionService>().To<ProjectLoginWithConnectionService>();
            Bind<IProjectLoginWithOidcService>().To<ProjectLoginWithOidcService>();
            Bind<IProjectLoginService>().To<ProjectLoginService>().InSingletonScope();
            Bind<ILoginExceptionHandler>().To<LoginExceptionHandler>();
            Bind<IProjectLogoutService>().To<ProjectLogoutService>();
            Bind<ILoginProvider>().To<ClientLoginProvider>().InSingletonScope();
            // One navigator for the session: a request that finds the article dialog open hands it the new list.
            Bind<Desktop.Articles.ArticleDialog.OpenArticleDialogNavigator>().ToSelf().InSingletonScope();
            Bind<AppData>().ToMethod(context => (AppData)ProjectBase.CurrentInstance.AppData);

            // Unhandled errors: shown when meant for the user, else reported.
            Bind<GaltenixClientErrorHandler>().ToSelf().InSingletonScope();
            Bind<IErrorHandler>().ToMethod(context => context.Kernel.Get<GaltenixClientErrorHandler>());
            Bind<IBugReportInitializer>().To<ClientBugReportInitializer>().InSingletonScope();
            Bind<IAnalyticsTracking>().To<Tracking>().InSingletonScope();

            // The panes and commands of a main view share its selection scope: the mediator that
            // MediatorList keeps for the main view shown when they are made (the item caches
            // subscribe to every mediator there). A dialog rebinds it to its own while it is open.
            Bind<Mediator>().ToMethod(context => MediatorList.Instance.GetOrAdd(CurrentModule(context)));
            // The main view shown as a perspective: a perspective module itself, or for a custom view
            // the perspective made over its configuration (e.g. FunctionProgramPerspectiveView), one
            // per main view.
            Bind<IPerspectiveModule>().ToMethod(context => PerspectiveOf(context, CurrentModule(context)))
                .InScope(CurrentModule);
        }

        private static IModule CurrentModule(IContext context) => context.Kernel.Get<IModuleManager>().CurrentModule;

        private static IPerspectiveModule PerspectiveOf(IContext context, IModule module)
        {
            if (module is not CustomModule custom)
            {
                return module as IPerspectiveModule;
            }

            var configurationType = custom.Configuration.GetType();
            var perspectiveType = context.Kernel.Get<ITypeDiscoverer>().FindMultiple<IPerspectiveModule>()
                .FirstOrDefault(type => type.GetConstructors().Any(c => c.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { configurationType })));
            return perspectiveType == null ? null : (IPerspectiveModule)Activator.CreateInstance(perspectiveType, custom.Configuration);
        }

        /// <summary>The analytics service's tracking (stubs/Analytics, which can't name the client's interface) as IAnalyticsTracking.</summary>
        private sealed class Tracking : AnalyticsTracking, IAnalyticsTracking
        {
        }
    }
}
