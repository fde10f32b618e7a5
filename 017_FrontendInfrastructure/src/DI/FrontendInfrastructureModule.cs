using Frontend.Infrastructure.Notification;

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
            Bind<IMessenger>().ToConstant(Messenger.GlobalMessenger);
            Bind<ILoginLogger>().To<LoginLogger>();
        }
    }
}
