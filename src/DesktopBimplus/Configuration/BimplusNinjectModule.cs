using Desktop.Bimplus.Configuration;
using Desktop.Bimplus.Dialogs;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Ninject;
using Integration.Bimplus;
using Integration.Bimplus.AttributeConfigurations;
using Integration.Bimplus.ConfigSettings;
using Integration.Bimplus.Http;
using Integration.Bimplus.Rooms;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.Syncing;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Ninject;
using Ninject.Activation;

namespace Desktop.Bimplus.Configuration
{
    public class BimplusNinjectModule : IoCModule
    {
        public override void Load()
        {
            this.AddHttpClient("BimplusHttpClientFactory");

            // Every requested logger resolves to a null logger, so output logged through this
            // module is discarded.
            Bind(typeof(ILogger<>)).To(typeof(NullLogger<>));
            Bind<IOptions<BimplusConfiguration>>().To<BimplusConfigOptions>();
            // Sync options are built once by a factory method, so team, project and template start from
            // the defaults, and the team and project chosen on connecting reach every consumer.
            Bind<IOptions<BimplusSyncOptions>>().ToMethod(GetSyncOptions).InSingletonScope();

            // sync manager
            Bind<ISyncManager<IExternalRoom, Domain.Room>>().To<SyncManager<IExternalRoom, Domain.Room>>();
            Bind<Integration.Concepts.Syncing.Executer.SyncExecuter<IExternalRoom, Domain.Room>>().To<BimplusRoomSyncExecuter>();
            Bind<IBimPlusRoomSyncService>().To<BimPlusRoomSyncService>();

            // The HTTP client factory, token provider, token cache and attribute builder are
            // singletons, so they are shared for the whole kernel lifetime.
            Bind<IBimplusHttpClientFactory>().To<BimplusHttpClientFactory>()
                .InSingletonScope();

            Bind<ITokenProvider>().To<TokenProvider>()
                .InSingletonScope();

            Bind<ITokenCacheManager>().ToImplementation(true)
                .InSingletonScope();

            Bind<IBimplusRoomAttributeConfigurationBuilderWrite>().To<RoomAttributeConfigurationBuilder>()
                .InSingletonScope();

            Bind<IBimplusHttpAuthorizer>().To<BimplusHttpAuthorizer>();
            Bind<IBimplusHttpClientHandler>().To<BimplusHttpClientHandler>();
            Bind<IBimplusApi>().To<BimplusApi>();

            // The one Bimplus data source of the client: the data source registry finds its type and
            // takes it from the kernel, the room attributes read it as IBimplusDataSource.
            Bind<ClientBimplusDataSource>().ToSelf().InSingletonScope();
            Bind<IClientBimplusDataSource, IBimplusDataSource>().ToMethod(context => context.Kernel.Get<ClientBimplusDataSource>());
            // One room configuration manager, also for the attribute configuration editor, which sets
            // the configuration chosen in it.
            Bind<BimplusRoomAttributeConfigurationManager>().ToSelf().InSingletonScope();
            Bind<IBimplusRoomAttributeConfigurationManager>().ToMethod(context => context.Kernel.Get<BimplusRoomAttributeConfigurationManager>());
            Bind<Dialogs.AttributeConfigurationEditor.IBimplusAttributeConfigurationDialogHelper>().To<Dialogs.AttributeConfigurationEditor.BimplusAttributeConfigurationDialogHelper>();
            Bind<IBimplusAttributeConfigurationProvider>().To<BimplusAttributeConfigurationProvider>();

            // The connect and disconnect commands and the login dialog share one connection service.
            Bind<IBimplusConnectionService>().To<BimplusConnectionService>().InSingletonScope();
            Bind<IBimplusDialogService>().To<BimplusDialogService>().InSingletonScope();
        }

        /// <summary>
        /// Returns the options wrapper with the default team, project and template.
        /// </summary>
        private IOptions<BimplusSyncOptions> GetSyncOptions(IContext context)
        {
            var options = new BimplusSyncOptions
            {
                PropertyTemplateId = TempDefaults.CurrentPropertyTemplateId,
                TeamSlug = TempDefaults.CurrentTeamSlug,
                ProjectId = TempDefaults.ProjectId
            };

            return Microsoft.Extensions.Options.Options.Create(options);
        }
    }
}
