using Frontend.Infrastructure.DI;
using Desktop.Ifc.AttributeConfigurations;
using Integration.Concepts.Configurations;
using Integration.Ifc;
using Integration.Ifc.Articles;
using Integration.Ifc.Configuration;
using Integration.Ifc.Occurrences;
using Integration.Ifc.Room;
using Integration.Ifc.Systems;

namespace Desktop.Ifc
{
    /// <summary>
    /// The bindings of the IFC desktop (found by Configure.DiscoverAndConfigure like every
    /// IoCModule); the registry of external data sources its commands take is bound in
    /// Frontend.Integration's module. The IFC attribute configurations of each kind are kept by
    /// the managers bound here.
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
            // One manager of IFC attribute configurations a kind: each keeps the valid ones and the
            // one in use until a cache clear.
            Bind<IArticleConfigurationManager>().To<IfcArticleConfigurationManager>().InSingletonScope();
            Bind<IRoomConfigurationManager, Integration.Ifc.Configuration.IRoomIfcConfigurationManager>().To<IfcRoomConfigurationManager>().InSingletonScope();
            Bind<IOccurrenceConfigurationManager>().To<IfcOccurrenceConfigurationManager>().InSingletonScope();
            Bind<ISystemConfigurationManager>().To<IfcSystemConfigurationManager>().InSingletonScope();
            Bind<IArticleIfcConfigurationProvider>().To<ArticleIfcConfigurationProvider>().InSingletonScope();
            // The attribute configuration settings dialog (OpenAttributeConfiguration) and the editor of
            // the configuration menus' "edit configurations" item work on the IFC builders and
            // attribute managers of each kind; a new external attribute is a new IFC property.
            Bind<IArticleAttributeConfigurationBuilder>().To<Galtenix.Client.Bim.ArticleAttributeConfigurationBuilder>();
            Bind<IOccurrenceAttributeConfigurationBuilder>().To<Galtenix.Client.Bim.OccurrenceAttributeConfigurationBuilder>();
            Bind<IRoomAttributeConfigurationBuilder>().To<Galtenix.Client.Bim.RoomAttributeConfigurationBuilder>();
            Bind<ISystemAttributeConfigurationBuilder>().To<Galtenix.Client.Bim.SystemAttributeConfigurationBuilder>();
            Bind<Integration.Concepts.IExternalArticleAttributeManager>().To<IfcExternalArticleAttributeManager>();
            Bind<Integration.Concepts.IExternalOccurrenceAttributeManager>().To<IfcExternalOccurrenceAttributeManager>();
            Bind<Integration.Concepts.IExternalRoomAttributeManager>().To<IfcExternalRoomAttributeManager>();
            Bind<Integration.Concepts.IExternalSystemAttributeManager>().To<IfcExternalSystemAttributeManager>();
            Bind<Frontend.Integration.AttributeConfiguration.IExternalAttributeCreatorFactory>().To<IfcExternalAttributeCreatorFactory>();
            Bind<IOpenIfcConfigurationDialog>().To<OpenIfcConfigurationDialog>();
            Bind<Commands.OpenAttributeConfiguration>().ToSelf();
            // The IFC viewer pane (IfcViewerViewModel) follows the article perspective's
            // selections and hands the viewer's picks to its scope through this handler.
            Bind<BaseIfcViewerEventHandler>().To<Articles.ArticleIfcViewerEventHandler>();
            // The connect action asks for the model through this dialog; the external item property
            // pane (033 ExternalItemPropertyPanelViewModel) shows a model item's properties through this provider.
            Bind<Dialogs.IConnectIfcModelDialog>().To<Dialogs.ConnectIfcModelDialog>();
            Bind<Desktop.Common.Property.Providers.IIfcExternalObjectDisplayablePropertiesProvider>().To<IfcExternalObjectDisplayablePropertiesProvider>();
        }
    }
}
