using Frontend.Infrastructure.DI;
using Integration.Ifc;

namespace Desktop.Ifc
{
    /// <summary>
    /// The bindings of the IFC desktop (found by Configure.DiscoverAndConfigure like every
    /// IoCModule); the registry of external data sources its commands take is bound in
    /// Frontend.Integration's module.
    /// </summary>
    public class DesktopIfcModule : IoCModule
    {
        public override void Load()
        {
            // Made per use: the matcher takes the source that is current when it is made.
            Bind<IIfcOccurrenceMatcher>().To<IfcOccurrenceMatcher>();
            // The systems import that OpenImportSystemsCommand opens, and the warnings it shows.
            Bind<IMidafenImportViewModelWrapper>().To<Galtenix.Client.Bim.MidafenImportViewModelWrapper>();
            Bind<Integration.IFCImport.Systems.DialogService.IIfcErrorDialogService>().To<Integration.IFCImport.Systems.DialogService.IfcErrorDialogService>();
        }
    }
}
