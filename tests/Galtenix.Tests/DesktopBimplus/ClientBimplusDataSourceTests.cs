using System.Net.Http;
using Desktop.Bimplus;
using Desktop.Bimplus.Commands;
using Desktop.Bimplus.Configuration;
using Desktop.Bimplus.Dialogs;
using Desktop.Common.Commands;
using Desktop.Common.Events;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Galtenix.Tests.GaltenixClient;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.Preferences;
using Infrastructure.StaticProxies;
using Infrastructure.Tasks;
using Infrastructure.TypeDiscovery;
using Integration.Bimplus.Rooms;
using Integration.Concepts.ConnectionStatus;
using Integration.Concepts.ExternalDataSources;
using Newtonsoft.Json.Linq;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.DesktopBimplus
{
    /// <summary>
    /// Connecting to Bimplus as the Bimplus module wires it: the client's Bimplus data
    /// source signs in at the server named by the database preference (the Bimplus stand-in), and
    /// the data source registry follows its connection.
    /// </summary>
    [Collection(nameof(Galtenix.Tests.TorvozaGaltenix.ProjectBaseTests))]
    public sealed class ClientBimplusDataSourceTests : IDisposable
    {
        private readonly BimplusServer.BimplusServer server = new();

        public ClientBimplusDataSourceTests() => server.Start();

        public void Dispose() => server.Dispose();

        /// <summary>
        /// The user at the Bimplus dialogs (WPF controls): signs in with each password in turn, then chooses the team and project.
        /// 024 BimplusDialogService makes the dialogs' WPF controls, which do not load here, so its template fetch after OK is repeated.
        /// </summary>
        internal sealed class BimplusUser(IKernel kernel, params string[] passwords) : IBimplusDialogService
        {
            public Queue<string> Passwords { get; } = new(passwords);

            public LoginDialogResult ShowLoginDialog() =>
                new(Passwords.Count > 0, "", "anna@example.org", Passwords.Count > 0 ? Passwords.Dequeue() : null, false);

            public TeamProjectResult ShowTeamProjectSelectionDialog()
            {
                var dialog = kernel.Get<TeamProjectViewModel>();
                dialog.Team = dialog.Teams.Single(team => team.DisplayName == "Planning");
                dialog.Project = dialog.Projects.Single(project => project.Name == "Hospital");
                dialog.OkCommand.Execute(null);
                var template = AsyncHelper.RunSync(() => kernel.Get<global::Integration.Bimplus.IBimplusApi>().GetDefaultAttributeTemplateIdAsync(dialog.TeamSlug, dialog.ProjectId));
                return new TeamProjectResult(dialog.DialogResult, dialog.TeamSlug, dialog.ProjectId, template!.Value);
            }
        }

        /// <summary>
        /// The project opened as the client opens it, for user anna with room write rights (its Bimplus server named by
        /// the database preference), the client's container reading the test database, and the Bimplus dialogs answered
        /// by the user. Disposing closes it.
        /// </summary>
        internal sealed class OpenProject : IDisposable
        {
            private readonly ProjectBase previous = ProjectBase.CurrentInstance;
            private readonly BaseAppData appData;

            public Domain.User User { get; } = new("anna", new Dictionary<string, Domain.PermissionLevel>(), new Dictionary<string, string>()) { RoomRights = Domain.PermissionLevel.Write };

            public OpenProject(IKernel client, NpgsqlTestExecuter executer, BimplusServer.BimplusServer server, string projectId, IBimplusDialogService user)
            {
                var transaction = executer.BeginTransaction();
                executer.ExecuteNonQuery("INSERT INTO preferences (name, value) VALUES ('bimplus-server-url', :url)", new ParamDictionary { { "url", server.Address.ToString() } });
                appData = new BaseAppData(executer, "127.0.0.1", "galtenix_test", User);
                transaction.Rollback();
                ProjectBase.CurrentInstance = new ProjectBase("Builder", projectId, "Hospital", appData, () => executer);
                client.Rebind<ISqlExecuter>().ToConstant(executer);
                // The project's item cache reads the legacy way (QueryLegacy).
                if (Container.NinjectInstance != null)
                    Container.NinjectInstance.Rebind<ISqlExecuter>().ToConstant(executer);
                else
                    QueryLegacy.StaticExecuterForTestsDoNotEverUse = executer;
                // Bound so by the WPF framework's module, whose Load needs WPF.
                client.Rebind<Frontend.WPF.Services.IMessageBoxService>().To<Frontend.WPF.Services.MessageBoxService>();
                client.Rebind<IBimplusDialogService>().ToConstant(user);
            }

            public void Dispose()
            {
                Container.NinjectInstance?.Unbind<ISqlExecuter>();
                QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
                ProjectBase.CurrentInstance = previous;
                Messenger.GlobalMessenger.UnsubscribeFrom<CacheClearEvent>(appData);
            }
        }

        private int refreshes;

        private void OnRefreshRooms(RefreshRoomsEvent _) => refreshes++;

        /// <summary>
        /// Connect and sync from the Rooms ribbon, through the client's container: connect asks again after a
        /// refused sign-in, then for the team and project; the sync dialog's OK, with the default
        /// configuration (none saved), matches the project's rooms with the Bimplus project's by the room
        /// number, writes the number, name and area into the linked Bimplus room, deletes the room found
        /// only here that is outside the room programme, makes the room found only in Bimplus (no level) and
        /// has the room lists refreshed; a second sync links that room, adding and deleting nothing.
        /// </summary>
        [Fact]
        public async Task From_the_rooms_ribbon_connect_then_sync_runs_the_room_sync_with_the_default_configuration()
        {
            server.AddUser("anna@example.org", "secret");
            server.AddTeam("planning", "Planning");
            var hospital = server.AddProject("planning", "Hospital");
            // The Bimplus project's room attributes, in its properties template's group "Room".
            server.AddAttribute(hospital, "Room", BimPlusRoomAttributeIds.FunctionId, "Function", "Room function", true, "string");
            server.AddAttribute(hospital, "Room", BimPlusRoomAttributeIds.NetFloorAreaId, "Net floor area", "Net floor area", true, "double");
            server.AddAttribute(hospital, "Room", BimPlusRoomAttributeIds.NetPermimeterId, "Net perimeter", "Net perimeter", true, "double");
            server.AddAttribute(hospital, "Room", BimPlusRoomAttributeIds.HeightId, "Height", "Height", true, "double");
            // A Bimplus room's name there is its number (the configuration writes the number into it).
            var remote = server.AddRoom(hospital, Guid.NewGuid(), JObject.Parse(@"{ ""general"": { ""name"": ""1.01"" }, ""ifc"": { ""ifcgloballyuniqueid"": ""1.01"" } }"));
            server.AddRoom(hospital, Guid.NewGuid(), JObject.Parse(@"{ ""general"": { ""name"": ""2.01"" }, ""ifc"": { ""ifcgloballyuniqueid"": ""2.01"" } }"));

            using var client = ClientContainerTests.ClientKernel();
            using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
            var projectId = "bimplus-" + Guid.NewGuid().ToString("N");
            var level = executer.ExecuteScalar("INSERT INTO room_function_structure (project_id, no, name) VALUES (:project, '1', 'Level 1') RETURNING id", new ParamDictionary { { "project", projectId } });
            // Linked by its number; outside the room programme; in it (a programmed area).
            executer.ExecuteNonQuery("INSERT INTO room (level, room_func_no, name, actual_sqm, programmed_sqm) VALUES (:level, '1.01', 'Lab', 12.5, NULL), (:level, '1.02', 'Store', NULL, NULL), (:level, '1.03', 'Office', NULL, 20)",
                new ParamDictionary { { "level", level } });
            const string projectRooms = "SELECT string_agg(id || ':' || room_func_no || ':' || (level IS NULL), ' ' ORDER BY room_func_no) FROM room WHERE level = :level OR room_project_id = :project";
            var parameters = new ParamDictionary { { "level", level }, { "project", projectId } };
            var anna = new BimplusUser(client, "wrong", "secret");
            using var project = new OpenProject(client, executer, server, projectId, anna);
            // The scope of the Rooms perspective, whose ribbon makes the commands.
            client.Rebind<Mediator>().ToConstant(new Mediator("rooms"));
            Messenger.GlobalMessenger.SubscribeTo<RefreshRoomsEvent>(OnRefreshRooms);
            try
            {
                await client.Get<ICommandFactory>().Create<ConnectBimplusCommand>().ExecuteAsync(null);
                Assert.Empty(anna.Passwords);
                Assert.True(client.Get<IFrontendExternalDataSourceRegistry>().IsConnected);

                var sync = client.Get<Func<SynchronizeRoomWithBimPlusViewModel>>()();
                await ((AsyncCommand)sync.OkCommand).ExecuteAsync(null, CancellationToken.None);

                var linked = server.GetRoomAttributes(remote);
                Assert.Equal("1.01", (string)linked["general"]!["name"]!);
                Assert.Equal("Lab", (string?)linked["content"]?[BimPlusRoomAttributeIds.FunctionId.ToString()]);
                Assert.Equal(12.5m, (decimal?)linked["content"]?[BimPlusRoomAttributeIds.NetFloorAreaId.ToString()]);
                var rooms = (string)executer.ExecuteScalar(projectRooms, parameters);
                Assert.Matches(@"^\d+:1\.01:false \d+:1\.03:false \d+:2\.01:true$", rooms);
                Assert.Equal(1, refreshes);

                sync = client.Get<Func<SynchronizeRoomWithBimPlusViewModel>>()();
                await ((AsyncCommand)sync.OkCommand).ExecuteAsync(null, CancellationToken.None);

                Assert.Equal(rooms, executer.ExecuteScalar(projectRooms, parameters));
                Assert.Equal(2, refreshes);
            }
            finally
            {
                Messenger.GlobalMessenger.UnsubscribeFrom<RefreshRoomsEvent>(this);
            }
        }
    }
}
