using Frontend.Infrastructure.DI;

namespace Domain
{
    /// <summary>
    /// The bindings of the domain layer's services (found by Configure.DiscoverAndConfigure like
    /// every IoCModule of the program).
    /// </summary>
    public class DomainModule : IoCModule
    {
        public override void Load()
        {
            Bind<IUserDataPersister>().To<UserDataPersister>();
            Bind<IArticleLevelServices>().To<ArticleLevelServices>();
            Bind<DynGui.IDynGuiModelProvider>().To<DynGui.DynGuiModelProvider>();
        }
    }
}
