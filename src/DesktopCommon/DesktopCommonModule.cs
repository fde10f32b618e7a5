using Desktop.Common.Commands;
using Desktop.Common.Connection;
using Desktop.Common.Dialogs;
using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Desktop.Common.Panes;
using Desktop.Common.PaneTitles;
using Frontend.Infrastructure.Connection;
using Frontend.Infrastructure.DI;
using Ninject;

namespace Desktop.Common
{
    /// <summary>
    /// The bindings of the desktop shell's common services (found by Configure.DiscoverAndConfigure
    /// like every IoCModule).
    /// </summary>
    public class DesktopCommonModule : IoCModule
    {
        public override void Load()
        {
            // One handler for the application: it ignores further reports while the exit runs.
            Bind<IServerDisconnectedHandler>().To<ServerDisconnectedHandler>().InSingletonScope();
            Bind<IServerDisconnectedDialogService>().To<ServerDisconnectedDialogService>();
            // Each perspective gets its own panes; a pane view model is made by the container.
            Bind<ICommandFactory>().To<CommandFactory>();
            Bind<ITitleGenerationRules>().To<TitleGenerationRules>().InSingletonScope();
            Bind<ITitleHandler>().To<TitleHandler>();
            // The main views: ViewRegistration adds one module per view configuration the user may see.
            Bind<IModuleManager>().To<ModuleManager>().InSingletonScope();
            Bind<ISaveFileDialogService>().To<SaveFileDialogService>();
            Bind<Files.IFilePersisterServiceFactory>().To<Files.FilePersisterServiceFactory>();
            Bind<Files.IFileService>().To<Files.FileService>();
            Bind<Files.IDesktopGenericFileService>().To<Files.DesktopGenericFileService>();
            Bind<CommonDialogs.ICommonArticleDialogs>().To<CommonDialogs.CommonArticleDialogs>();
            Bind<Images.Services.IImageUploadServiceResolver>().To<Images.Services.ImageUploadServiceResolver>();
            // The image export dialog (ImageExportDialogViewModel<,>) of the article pictures; nothing opens it yet.
            Bind(typeof(Images.Services.IImageExportService<,>)).To(typeof(Images.Services.ImageExportService<,>));
            Bind<Images.Factories.IImageFileNameFactory<Domain.Article, Domain.Entities.ArticleImage>>().To<Images.Factories.ArticleImageFileNameFactory>();
            Bind<Frontend.Controls.WPF.Property.IDisplayablePropertiesProviderFactory>().To<Frontend.Controls.WPF.Property.DisplayablePropertiesProviderFactory>();
            Bind<DialogServices.IArticleDialogService>().To<DialogServices.ArticleDialogService>();
            // The request listeners reuse an open dialog instead of stacking a second copy.
            Bind<Views.IViewFinder>().To<Views.ViewFinder>();
            // The DynGui form layouts: one cache keeper for the session, loading through the factory.
            Bind<DynGui.Manager.IWindowCacheFactory>().To<DynGui.Manager.WindowCacheFactory>();
            Bind<Domain.DynGui.IWindowCacheProvider, Domain.DynGui.IWindowCacheManager>().To<DynGui.DesktopWindowCacheManager>().InSingletonScope();
            Bind<Frontend.WPF.VisualTree.IVisualTreeService>().To<Frontend.WPF.VisualTree.VisualTreeService>();
            // One manager for the application, so a report already running blocks the next one.
            Bind<Reports.IRunningReportsManager>().To<Reports.RunningReportsManager>().InSingletonScope();
            // The property panes ask the providers (every PropertyPanelTypeViewModelProviderBase) for the view model of the focused type.
            Bind<Property.IPropertyPanelProviderRepository>().To<Property.PropertyPanelProviderRepository>();
            // The specification forms take the articles' view filters from their article levels.
            Bind<Managers.IArticleLevelInheritedPropertiesManager>().To<Desktop.Articles.Managers.ArticleLevelInheritedPropertiesManager>();
            // The refreshable login's token holder (017) reports expiry and revival through these.
            Bind<Frontend.Infrastructure.Oidc.ModernLogin.IModernTokenExpireEvents>().To<Authentication.TokenEvents>();
            // The occurrence comparison list's rows, with their status by the current IFC configurations.
            Bind<Occurrences.ExternalComparison.Rows.IOccurrenceMatchResultRowViewModelFactory>().To<Occurrences.ExternalComparison.Rows.OccurrenceMatchResultRowViewModelFactory>();
            Bind<Occurrences.ExternalComparison.Rows.IOccurrenceMatchResultRowViewModelProvider>().To<Occurrences.ExternalComparison.Rows.OccurrenceMatchResultRowViewModelProvider>();
            // The positional (?) queries of the product assignments, over the program's executer.
            Bind<Infrastructure.Data.ISqlExecuterWithParams>().To<Connection.Infrastructure.SqlExecuterWithParams>();
            Bind<Products.ICreateProductService>().To<Products.CreateProductService>();
            Bind<Firms.Services.ICreateFirmDialogService>().To<Firms.Services.CreateFirmDialogService>();
            Bind<IViewsHandler>().ToMethod(context => new ViewsHandler(paneType => (IPaneViewModel) context.Kernel.Get(paneType)));
        }
    }
}
