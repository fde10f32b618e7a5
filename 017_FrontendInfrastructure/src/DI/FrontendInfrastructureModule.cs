using Frontend.Infrastructure.Credentials;
using Frontend.Infrastructure.Data;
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
            Bind<ILoginStatus>().To<LoginStatus>().InSingletonScope();
            Bind<IIdentity>().To<WindowsUserIdentity>();
            Bind<IEncryptedCredentialStore>().To<EncryptedCredentialStore>();
            Bind<ICredentialsHelper>().To<CredentialsHelper>();
            Bind<ISqlSchemaVersion>().To<SqlSchemaVersion>();
            Bind<ISqlSchemaVersionValidator>().To<SqlSchemaVersionValidator>();
        }
    }
}
