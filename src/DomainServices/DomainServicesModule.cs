using Domain.Services.DynGUI;
using Domain.Services.Reports;
using Frontend.Infrastructure.DI;

namespace Domain.Services
{
    /// <summary>
    /// The bindings of the domain services (found by Configure.DiscoverAndConfigure like every
    /// IoCModule of the program).
    /// </summary>
    public class DomainServicesModule : IoCModule
    {
        public override void Load()
        {
            Bind<Infrastructure.ORM.IDbItemBuilderFactory>().To<DbItemBuilderFactory>();
            Bind<Infrastructure.ORM.Persistence.IDbItemPersisterFactory, Infrastructure.ORM.Persistence.IMultiDbItemPersisterFactory>().To<DbItemPersisterFactory>();
            Bind<IProjectService>().To<ProjectService>();
            Bind<IArticleLevelService>().To<ArticleLevelService>();
            Bind<ICopySubsService>().To<CopySubsService>();
            Bind<IFieldDataManagerFactory>().To<FieldDataManagerFactory>();
            Bind<IReportDescriptorProvider>().To<ReportDescriptorProvider>();
            Bind<IArticleReports>().To<ArticleReports>();
            Bind<IRoomReports>().To<RoomReports>();
            Bind<IRoomTemplateReports>().To<RoomTemplateReports>();
            Bind<IGetOccurrenceService>().To<GetOccurrenceService>();
            Bind<IOccurrenceIfcGuidProvider>().To<OccurrenceIfcGuidProvider>();
            Bind<IArticleOccurrenceService>().To<ArticleOccurrenceService>();
            Bind<IOccurrenceIfcGuidPersister>().To<OccurrenceIfcGuidPersister>();
            Bind<ICreateOccurrenceService>().To<CreateOccurrenceService>();
            Bind<Systems.IPrimarySystemService>().To<Systems.PrimarySystemService>();
            Bind<Infrastructure.ORM.Filter.IComponentListDbFilters>().To<Infrastructure.ORM.Filter.ComponentListDbFilters>();
            Bind<Systems.ISystemOccurrenceProvider>().To<Systems.SystemOccurrenceProvider>();
            Bind<Rooms.IRoomNameDescriptionService>().To<Rooms.RoomNameDescriptionService>();
            Bind<Rooms.IRoomDeletionService>().To<Rooms.RoomDeletionService>();
            Bind<Rooms.IRoomGroupService>().To<Rooms.RoomGroupService>();
            Bind<Rooms.IRoomLevelService>().To<Rooms.RoomLevelService>();
            Bind<ViewFilters.IRoomGroupRdsViewFilterService>().To<ViewFilters.RoomGroupRdsViewFilterService>();
            Bind<TemplateOccurrences.IDeleteTemplateOccurrenceService>().To<TemplateOccurrences.DeleteTemplateOccurrenceService>();
            Bind<Files.IGenericFileTypeService>().To<Files.GenericFileTypeService>();
            Bind<Files.IGenericFileService>().To<Files.GenericFileService>();
            Bind<Files.IUncategorizedFilesService>().To<Files.UncategorizedFilesService>();
            Bind<Files.IFileClassificationService>().To<Files.FileClassificationService>();
            Bind<Responsibilities.IResponsibilityService>().To<Responsibilities.ResponsibilityService>();
            Bind<Products.IProductDisplayablePropertyMapperSettings>().To<Products.ProductDisplayablePropertyMapperSettings>();
        }
    }
}
