using System.Collections;
using System.Net.Http;
using Desktop.Bimplus;
using Domain;
using Domain.Services;
using Frontend.Integration.ConnectionStatus;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.StaticProxies;
using Infrastructure.TypeDiscovery;
using Integration.Bimplus;
using Integration.Bimplus.AttributeConfigurations;
using Integration.Bimplus.ConfigSettings;
using Integration.Bimplus.Http;
using Integration.Bimplus.Rooms;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.ConnectionStatus;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.Import;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing;
using Integration.Concepts.Syncing.Executer;
using Integration.Concepts.Syntax;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Linq;
using Ninject;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.DesktopBimplus
{
    /// <summary>
    /// The room sync as BimPlusRoomSyncService runs it: the rooms of the current project
    /// (read from PostgreSQL) and the rooms of the connected Bimplus project (read from the Bimplus
    /// stand-in through BimplusRoomHandler) are matched by the configuration's key and handed to
    /// the sync executer's steps; rooms of other projects take no part. BimplusRoomSyncExecuter deletes
    /// the rooms found only here unless they are in the room programme, and creates none unless asked.
    /// </summary>
    public sealed class BimPlusRoomSyncServiceTests : IDisposable
    {
        private readonly BimplusServer.BimplusServer server = new();
        private readonly NpgsqlTestExecuter executer;

        public BimPlusRoomSyncServiceTests()
        {
            server.Start();
            var connection = new NpgsqlConnection(TestDatabase.ConnectionString);
            connection.Open();
            executer = new NpgsqlTestExecuter(connection);
        }

        public void Dispose()
        {
            executer.Dispose();
            server.Dispose();
        }

        private sealed class SystemClock : IDateTimeProxy
        {
            public DateTime UtcNow => DateTime.UtcNow;
            public DateTime Now => DateTime.Now;
        }

        private sealed class ClientFactory : IHttpClientFactory
        {
            public HttpClient CreateClient(string name) => new HttpClient();
        }

        private sealed class NoConfiguration : IBimplusAttributeConfigurationProvider
        {
            public IAttributeConfiguration GetCurrentRoomAttributeConfiguration() => null;
        }

        private sealed class AnyValid : IExternalDataSourceValidator
        {
            public bool Validate(IExternalDataSource dataSource) => true;
        }

        /// <summary>The Bimplus source as the client has it once signed in.</summary>
        private sealed class ConnectedSource(IBimplusApi api, IOptions<BimplusSyncOptions> options, Func<BimplusRoomHandler> handler)
            : BimplusDataSource(api, options, new AnyValid(), handler)
        {
            public override bool IsConnected => true;
            public override event Action<IExternalDataSource> ConnectionChanged { add { } remove { } }
        }

        private sealed class Sources(params IExternalDataSource[] sources) : IInstancesOf<IExternalDataSource>
        {
            public IEnumerator<IExternalDataSource> GetEnumerator() => ((IEnumerable<IExternalDataSource>)sources).GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        private sealed class Project(string id) : IProjectService, IProject
        {
            public string Id => id;
            public string DatabaseName => "galtenix";
            public string ServerName => "127.0.0.1";
            public IProject GetCurrentProject() => this;
        }

        private sealed class Failures : ISyncManagerFailureHandler
        {
            public bool ShouldCreateExternalAttribute(string externalApplicationName, string externalItemLabel, string attributeLabel) => false;
            public bool ShouldCancelIfDuplicateKeyValuesInGaltenix() => true;
            public bool ShouldCancelIfDuplicateExternalKeyValues(string externalApplicationName, string externalItemLabel) => true;
        }

        /// <summary>The recording steps below save nothing.</summary>
        private sealed class NoSaving : IDbItemPersisterFactory
        {
            public IDbItemPersister<TItem> Get<TItem>() where TItem : DbParametricItem, new() => throw new NotSupportedException();
        }

        private sealed class Configuration(params IAttributeConfigurationElement[] elements) : IAttributeConfiguration
        {
            public int Id => 1;
            public string Name => "Rooms";
            public string Type => "bimplus-room";
            public bool IsDefault => true;
            public bool IsReadOnly => false;
            public bool IsValid => true;
            public string ValidateErrorMessages => string.Empty;
            public IEnumerable<IAttributeConfigurationElement> Elements => elements;
            public IAttributeConfigurationElement KeyAttributeDefinition => elements.First(e => e.Direction == AttributeConfigurationElementDirection.Key);
            public IAttributeDefinition GaltenixAttributeKeyDefinition => KeyAttributeDefinition.GaltenixAttributeDefinition;
            public IExternalAttributeDefinition ExternalAttributeKeyDefinition => KeyAttributeDefinition.ExternalAttributeDefinition;
            public IEnumerable<IAttributeDefinition> AllGaltenixDbAttributes => elements.Select(e => e.GaltenixAttributeDefinition);
            public bool HasApplicableToLimitation => false;
            public IIdentifierCollection ApplicableTo => new IdentifierCollection(Array.Empty<IIdentifier>());
            public ConfigMatchType IsMatch(IHaveCategory externalItem) => ConfigMatchType.NoMatch;
        }

        private int Level(string project) =>
            Convert.ToInt32(executer.ExecuteScalar($"INSERT INTO room_function_structure (project_id, no, name) VALUES ('{project}', '1', 'Level 1') RETURNING id", null));

        private void Room(int level, string number, string programmedSqm = "NULL") =>
            executer.ExecuteScalar($"INSERT INTO room (level, room_func_no, name, programmed_sqm) VALUES ({level}, '{number}', 'Room {number}', {programmedSqm}) RETURNING id", null);

        private string[] RoomNumbers(int level) =>
            ((string)executer.ExecuteScalar($"SELECT string_agg(room_func_no, ' ' ORDER BY room_func_no) FROM room WHERE level = {level}", null)).Split(' ');

        [Fact]
        public async Task The_current_projects_rooms_found_only_here_are_deleted_unless_programmed_and_none_are_made()
        {
            var projectId = "sync-" + Guid.NewGuid().ToString("N");
            var ours = Level(projectId);
            Room(ours, "1.01");
            Room(ours, "1.02");
            Room(ours, "1.03", "20");
            Room(Level("other-" + projectId), "9.01");

            server.AddUser("anna@example.org", "secret");
            server.AddTeam("planning", "Planning");
            var remoteProject = server.AddProject("planning", "Hospital");
            server.AddRoom(remoteProject, Guid.NewGuid(), JObject.Parse(@"{ ""ifc"": { ""ifcgloballyuniqueid"": ""1.01"" } }"));
            server.AddRoom(remoteProject, Guid.NewGuid(), JObject.Parse(@"{ ""ifc"": { ""ifcgloballyuniqueid"": ""3.03"" } }"));
            var options = Options.Create(new BimplusConfiguration { Server = server.Address.ToString(), ApplicationId = BimplusConfiguration.GaltenixBimplusApplicationId });
            var clock = new SystemClock();
            var api = new BimplusApi(new BimplusHttpClientHandler(
                new BimplusHttpClientFactory(new ClientFactory(), options),
                new BimplusHttpAuthorizer(options, clock),
                new TokenProvider(new TokenCacheManager(), clock, NullLogger<TokenProvider>.Instance),
                NullLogger<BimplusHttpClientHandler>.Instance));
            await api.ConnectAsync("anna@example.org", "secret");
            var syncOptions = Options.Create(new BimplusSyncOptions { TeamSlug = "planning", ProjectId = remoteProject });

            using var kernel = new StandardKernel();
            kernel.Bind<ISyncManager<IExternalRoom, Room>>().ToMethod(_ => new SyncManager<IExternalRoom, Room>(new Failures(), null, new NoSaving()));
            var matchFactory = new SyncMatchFactory(kernel);
            var source = new ConnectedSource(api, syncOptions,
                () => new BimplusRoomHandler(api, syncOptions, new NoConfiguration(), matchFactory, new BimplusRoomAttributeManager(null)));
            var registry = new FrontendExternalDataSourceRegistry(new ExternalDataSourceRegistry(new Sources(source)));
            var run = new BimplusRoomSyncExecuter(matchFactory, new Domain.Services.Rooms.RoomDeletionService(DbItemPersisterFactory.CreateLegacy(() => executer, DbItemMapperFactory.Instance)), api, syncOptions, new Project(projectId));
            var service = new BimPlusRoomSyncService(registry, new NpgsqlTestItemBuilderFactory(executer).Get<Room>(), new Project(projectId), run);

            var key = new AttributeConfigurationElement { Direction = AttributeConfigurationElementDirection.Key };
            key.SetGaltenixAttributeDefinition(DbItemMapperManager.GetInstance<Room>().GetAttributeDefinition("room_func_no"), "room_func_no", _ => Maybe<IImportAttribute>.Nothing, "room_func_no");
            key.ExternalAttributeDefinition = new ExternalAttributeDefinitionCommon(BimPlusRoomAttributeIds.IfcId, $"IFC id", $"IFC");

            var result = await service.SyncAsync(null, new SyncExecuterOptions { AttributeConfiguration = new Configuration(key), DeleteFromGaltenix = true });

            Assert.Equal(new[] { "1.02" }, result.DeletedFromGaltenix.Select(r => r.RoomFunctionNumber));
            Assert.Equal(new[] { "1.01", "1.03" }, RoomNumbers(ours));
        }
    }
}
