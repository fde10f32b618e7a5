using Domain;
using Frontend.Infrastructure.BugReporting;
using Frontend.Infrastructure.Credentials;
using Frontend.Infrastructure.Data;
using Frontend.Infrastructure.Data.SqlProxy;
using Frontend.Infrastructure.Documents;
using Frontend.Infrastructure.FileServices;
using Frontend.Infrastructure.Helpers;
using Frontend.Infrastructure.Http;
using Frontend.Infrastructure.Identity;
using Frontend.Infrastructure.Oidc;
using Frontend.Infrastructure.Oidc.ModernLogin;
using Frontend.Infrastructure.Options;
using Infrastructure.Data;
using Infrastructure.Preferences;
using Infrastructure.StaticProxies;
using Microsoft.Extensions.Options;
using Ninject;
using System.Net.Http;
using Frontend.Infrastructure.Login;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Storage;
using Frontend.Infrastructure.Threads;

namespace Frontend.Infrastructure.DI
{
    /// <summary>
    /// The bindings of the container's own services.
    /// </summary>
    public class FrontendInfrastructureModule : IoCModule
    {
        public override void Load()
        {
            Bind(typeof(IInjectionFactory<>)).To(typeof(InjectionFactory<>));
            Bind<IUiThread>().ToMethod(context => UiThread.Instance());
            Bind<IMessenger>().ToConstant(Messenger.GlobalMessenger);
            Bind<ILoginLogger>().To<LoginLogger>();
            Bind<IEnvironmentInformationProvider>().To<EnvironmentInformationProvider>();
            // Bug reports (ExceptionReporter asks for the factory and the reporter): one reporter per
            // open project, as its Jira preferences are the project database's and it recognises a
            // repeated bug only within its own lifetime.
            Bind<IBugFactory>().To<BugFactory>();
            Bind<IJiraPreferencesService>().To<JiraAutoReportPreferences>();
            Bind<IBugReporterFactory>().To<JiraBugReporterFactory>();
            Bind<IBugReporter>().ToMethod(context => context.Kernel.Get<IBugReporterFactory>().Create())
                .InScope(context => context.Kernel.Get<IProject>());
            Bind<ILoginStatus>().To<LoginStatus>().InSingletonScope();
            Bind<ISafeExecutor>().To<SafeExecutor>();
            Bind<IIdentity>().To<WindowsUserIdentity>();
            Bind<IEncryptedCredentialStore>().To<EncryptedCredentialStore>();
            Bind<ICredentialsHelper>().To<CredentialsHelper>();
            Bind<ISqlSchemaVersion>().To<SqlSchemaVersion>();
            Bind<ISqlSchemaVersionValidator>().To<SqlSchemaVersionValidator>();

            // The SQL proxy path: every HTTP client shares one cookie handler, and the
            // "SqlProxyClient" client gets the proxy server's address and timeout.
            Bind<IOptions<SqlProxyServerOptions>>().To<SqlProxyServerOptionsMapper>();
            Bind<CookieHttpClientHandler>().ToSelf().InSingletonScope();
            Bind<IHttpClientFactory>().To<CookieHttpClientFactory>().InSingletonScope();
            Bind<IDateTimeProxy>().To<DateTimeProxy>();
            Bind<ModernTokenHolder>().ToSelf().InSingletonScope();
            // The web sign-in starts the holder and gives its refreshes the token endpoint.
            Bind<IModernTokenHolder>().ToMethod(context => context.Kernel.Get<ModernTokenHolder>());
            Bind<ModernLoginOptions>().ToSelf().InSingletonScope();
            Bind<IRefreshService>().To<RefreshService>();
            Bind<ITokenHandler>().To<TokenHandler>().InSingletonScope();
            Bind<IPasswordTokenFetcher>().To<PasswordTokenFetcher>();
            Bind<ISqlProxyRequestExecutor>().To<SqlProxyRequestExecutor>();
            Bind<ISqlProxyClient>().To<SqlProxyClient>();
            // Database and application name are those of the project logged in with OIDC.
            Bind<ISqlProxyExecutorOptions>().ToMethod(context => Torvoza.Galtenix.SQL.SqlProxyExecutorOptionsForClient.Instance);
            Bind<ISqlExecuterErrorHandler>().To<UIExecuterErrorHandler>();
            Bind<IDbCommandExecuter>().To<DbCommandExecuter>();
            Bind<IDatabaseLanguage>().To<DatabaseLanguage>();

            // Documents go through the open project's document service.
            Bind<IFileServicePreferences>().To<FileServicePreferences>();
            Bind<IUploadService>().To<UploadService>();
            Bind<IDownloadService>().To<DownloadService>();
            Bind<IDeleteService>().To<DeleteService>();
        }
    }
}
