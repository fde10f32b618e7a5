using Frontend.Infrastructure.DI;
using Frontend.Integration.ConnectionStatus;
using Frontend.Integration.ExternalDataSources;
using Integration.Concepts.ConnectionStatus;
using Integration.Concepts.Configurations;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.Import.ArticleImporter;
using Integration.Concepts.Import.OccurrenceImporter;
using Integration.Concepts.Import.ProductImporter;
using Integration.Concepts.Syncing;
using Ninject;

namespace Frontend.Integration
{
    /// <summary>
    /// The bindings of the integration layer (found by Configure.DiscoverAndConfigure like every
    /// IoCModule of the program): one registry of external data sources, made from every data
    /// source the program holds, under the names its users ask for; the validator the sources ask
    /// before handing out handlers, the factory of sync matches, the user's answers where a sync
    /// meets missing or repeated keys, the units values are asked for in, the occurrences the
    /// occurrence chain reads, the grouping of configurations by category (and into the settings
    /// dialog's rows), the choices stored per set of categories, the responsibilities a user may give articles, occurrences and products,
    /// and the named sync setups with their options.
    /// </summary>
    public class FrontendIntegrationModule : IoCModule
    {
        public override void Load()
        {
            Bind<global::Integration.Concepts.ConnectionStatus.IExternalDataSourceRegistry>().To<ExternalDataSourceRegistry>().InSingletonScope();
            Bind<FrontendExternalDataSourceRegistry>().ToSelf().InSingletonScope();
            Bind<IFrontendExternalDataSourceRegistry, Frontend.Integration.ExternalDataSources.IExternalDataSourceRegistry>()
                .ToMethod(context => context.Kernel.Get<FrontendExternalDataSourceRegistry>());
            Bind<IExternalDataSourceValidator>().To<ExternalDataSourceValidator>();
            Bind<ISyncMatchFactory>().To<SyncMatchFactory>();
            // The comparison of planned occurrences with the model's instances (033's occurrence match list).
            Bind<global::Integration.Concepts.ExternalDataSources.Occurrences.IExternalOccurrenceMatcher>().To<global::Integration.Concepts.ExternalDataSources.Occurrences.ExternalOccurrenceMatcher>();
            Bind<global::Integration.Concepts.ExternalDataSources.Occurrences.IExternalOccurrenceProvider>().To<global::Integration.Concepts.ExternalDataSources.Occurrences.ExternalOccurrenceProvider>();
            Bind<global::Integration.Concepts.ExternalDataSources.Occurrences.IOccurrenceMatchFactory>().To<global::Integration.Concepts.ExternalDataSources.Occurrences.OccurrenceMatchFactory>();
            Bind<ISyncManagerFailureHandler>().To<Sync.SyncManagerFailureHandler>();
            Bind<global::Infrastructure.Units.IUnitPreferences>().To<Units.UnitPreferences>();
            Bind<global::Integration.Concepts.Components.Services.IOccurrencesManager>().To<global::Integration.Concepts.Components.Services.OccurrencesManager>();
            Bind<ICategoryConfigurationGroupFactory>().To<CategoryConfigurationGroupFactory>();
            Bind<AttributeConfiguration.IAttributeConfigurationGrouper>().To<AttributeConfiguration.AttributeConfigurationGrouper>();
            Bind<AttributeConfiguration.ICategorySelectionRegistryPersister, ICategoryUserPreferenceProvider>().To<AttributeConfiguration.CategorySelectionRegistryPersister>();
            // The attribute configuration editor and what the settings dialog makes new configurations,
            // category picks and stored configurations with.
            Bind<AttributeConfiguration.IAttributeConfigurationEditViewModelFactory>().To<AttributeConfiguration.AttributeConfigurationEditViewModelFactory>();
            Bind<IAttributeConfigurationPersister>().To<AttributeConfiguration.AttributeConfigurationPersister>();
            Bind<IAttributeConfigurationElementPersister>().To<AttributeConfigurationElementPersister>();
            Bind<global::Integration.Concepts.ILinkedItemAttributeConfigurationProvider>().To<AttributeConfiguration.LinkedItemAttributeConfigurationProvider>();
            Bind<AttributeConfiguration.IAttributeConfigurationFactory>().To<AttributeConfiguration.AttributeConfigurationFactory>();
            Bind<AttributeConfiguration.ICategoriesProviderFactory>().To<AttributeConfiguration.CategoriesProviderFactory>();
            Bind<IArticleResponsibilityProvider>().To<ArticleResponsibilityProvider>();
            Bind<IOccurrenceResponsibilityProvider>().To<Responsibility.OccurrenceResponsibilityProvider>();
            Bind<IProductResponsibilityProvider>().To<ProductResponsibilityProvider>();
            Bind<global::Integration.Concepts.Configurations.SyncSetup.ISyncSetupBuilder>().To<global::Integration.Concepts.Configurations.SyncSetup.SyncSetupBuilder>();
            Bind<global::Integration.Concepts.Configurations.SyncSetup.ISyncSetupPersister>().To<global::Integration.Concepts.Configurations.SyncSetup.SyncSetupPersister>();
        }
    }
}
