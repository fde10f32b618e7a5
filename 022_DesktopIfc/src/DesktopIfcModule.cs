using Frontend.Infrastructure.DI;
using Frontend.Integration.ConnectionStatus;
using Infrastructure.TypeDiscovery;
using Integration.Concepts.ConnectionStatus;
using Integration.Concepts.ExternalDataSources;
using Integration.Ifc;

namespace Desktop.Ifc
{
    /// <summary>
    /// The bindings of the IFC desktop (found by Configure.DiscoverAndConfigure like every
    /// IoCModule): the one registry of external data sources, over every source the program has
    /// (the IFC model among them), and its client view that the IFC commands take.
    /// </summary>
    public class DesktopIfcModule : IoCModule
    {
        public override void Load()
        {
            Bind<IExternalDataSourceRegistry>().ToMethod(c =>
                    new ExternalDataSourceRegistry(new InstancesOf<IExternalDataSource>(c.Kernel, new TypeDiscoverer())))
                .InSingletonScope();
            Bind<IFrontendExternalDataSourceRegistry>().To<FrontendExternalDataSourceRegistry>().InSingletonScope();
            // Made per use: the matcher takes the source that is current when it is made.
            Bind<IIfcOccurrenceMatcher>().To<IfcOccurrenceMatcher>();
        }
    }
}
