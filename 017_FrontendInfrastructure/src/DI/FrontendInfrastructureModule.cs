using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Notification.Messenger;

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
            Bind<IMessenger>().ToConstant(GlobalMessenger.Instance);
            Bind<ILoginLogger>().To<LoginLogger>();
        }
    }
}
