using Desktop.Bimplus.Commands;
using Desktop.Bimplus.Dialogs;
using Desktop.Bimplus.Dialogs.AttributeConfigurationEditor;
using Desktop.Common.Commands;
using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using Galtenix.Client.MainViews.Rooms;
using Galtenix.Tests.GaltenixClient;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Tasks;
using Integration.Concepts.Configurations;
using Newtonsoft.Json.Linq;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.DesktopBimplus
{
    /// <summary>
    /// From the Rooms ribbon, through the client's container: the item that edits the Bimplus room
    /// configurations opens the editor for the rooms, and once it has closed the room configuration manager
    /// (joined to the item where 015 RoomsConfiguration makes it) reads the configurations again, so the next
    /// sync uses the current configuration as edited.
    /// </summary>
    [Collection(nameof(Galtenix.Tests.TorvozaGaltenix.ProjectBaseTests))]
    public sealed class OpenBimplusAttributeConfigurationEditorTests : IDisposable
    {
        private readonly BimplusServer.BimplusServer server = new();

        public OpenBimplusAttributeConfigurationEditorTests() => server.Start();

        public void Dispose() => server.Dispose();

        /// <summary>
        /// The user at the editor (024 BimplusAttributeConfigurationDialogHelper, which makes its WPF window
        /// before it shows it, so on Linux it can't run): in the current room configuration the room's name,
        /// not its number, goes into the Bimplus room's name; closing, the editor drops the cached
        /// configurations (AttributeConfigurationEditViewModel.HandleWindowClosing).
        /// </summary>
        private sealed class Editor(ISqlExecuter executer, IItemCache itemCache, object element, string name) : IBimplusAttributeConfigurationDialogHelper
        {
            public List<BimplusAttributeConfigurationType> Opened { get; } = new();

            public void OpenBimplusAttributeConfigurationDialog(BimplusAttributeConfigurationType type)
            {
                Opened.Add(type);
                executer.ExecuteNonQuery("UPDATE external_app_configuration_element SET galtenix_attribute_id = :name WHERE id = :element", new ParamDictionary { { "name", name }, { "element", element } });
                itemCache.ClearCache<AttributeConfiguration>();
                itemCache.ClearCache<AttributeConfigurationElement>();
            }
        }

        [Fact]
        public async Task From_the_rooms_ribbon_an_edit_of_the_current_room_configuration_reaches_the_next_sync()
        {
            server.AddUser("anna@example.org", "secret");
            server.AddTeam("planning", "Planning");
            var hospital = server.AddProject("planning", "Hospital");
            var remote = server.AddRoom(hospital, Guid.NewGuid(), JObject.Parse(@"{ ""ifc"": { ""ifcgloballyuniqueid"": ""1.01"" } }"));

            using var client = ClientContainerTests.ClientKernel();
            using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
            var projectId = "bimplus-" + Guid.NewGuid().ToString("N");
            var level = executer.ExecuteScalar("INSERT INTO room_function_structure (project_id, no, name) VALUES (:project, '1', 'Level 1') RETURNING id", new ParamDictionary { { "project", projectId } });
            executer.ExecuteNonQuery("INSERT INTO room (level, room_func_no, name) VALUES (:level, '1.01', 'Lab')", new ParamDictionary { { "level", level } });
            using var project = new ClientBimplusDataSourceTests.OpenProject(client, executer, server, projectId, new ClientBimplusDataSourceTests.BimplusUser(client, "secret"));
            // The current room configuration (a saved one, marked default): the number is the key and goes into the Bimplus room's name.
            var rooms = client.Get<IItemPropertyMapper<Domain.Room>>();
            var configuration = executer.ExecuteScalar("INSERT INTO external_app_configuration (name, config_type, available_to_users, is_default) VALUES ('Ours', 'bimplus-room', true, true) RETURNING id", null);
            var toName = executer.ExecuteScalar("INSERT INTO external_app_configuration_element (configuration, galtenix_attribute_id, direction, external_attribute_id) VALUES (:configuration, :number, :toBimplus, 'attributes.general.name') RETURNING id",
                new ParamDictionary { { "configuration", configuration }, { "number", rooms.GetProperty(x => x.RoomFunctionNumber).StringId }, { "toBimplus", (int)global::Integration.Concepts.AttributeConfigurationElementDirection.ToExternalApplication } });
            executer.ExecuteNonQuery("INSERT INTO external_app_configuration_element (configuration, galtenix_attribute_id, direction, external_attribute_id) VALUES (:configuration, :number, :key, 'attributes.ifc.ifcgloballyuniqueid')",
                new ParamDictionary { { "configuration", configuration }, { "number", rooms.GetProperty(x => x.RoomFunctionNumber).StringId }, { "key", (int)global::Integration.Concepts.AttributeConfigurationElementDirection.Key } });
            var editor = new Editor(executer, client.Get<IItemCache>(), toName, rooms.GetProperty(x => x.Name).StringId);
            client.Rebind<IBimplusAttributeConfigurationDialogHelper>().ToConstant(editor);
            try
            {
                // The Rooms perspective chosen: its ribbon is made in its scope.
                var perspective = new PerspectiveModule(new RoomsConfiguration(project.User, new PerspectiveTests.LinuxCommandFactory(client.Get<ICommandFactory>()), client), client.Get<IViewsHandler>());
                client.Get<IModuleManager>().AddModule(perspective);
                client.Get<IModuleManager>().ChangeModule(perspective);
                var ribbon = perspective.ToolbarConfiguration.Tabs.SelectMany(tab => tab.Groups).SelectMany(group => group.Items).ToList();
                await ((ConnectBimplusCommand)ribbon.Single(item => item.Command is ConnectBimplusCommand).Command).ExecuteAsync(null);
                var sync = client.Get<Func<SynchronizeRoomWithBimPlusViewModel>>();
                await ((AsyncCommand)sync().OkCommand).ExecuteAsync(null, CancellationToken.None);
                Assert.Equal("1.01", (string)server.GetRoomAttributes(remote)["general"]!["name"]!);

                var edit = ribbon.Single(item => item.Title == global::Languages.Language.GetLang(global::Languages.Language.Token.LANG_EDIT_CONFIGURATIONS));
                // The item's listeners are held weakly (AsyncWeakEvent): the join outlives a collection.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                await ((AsyncDelegateCommand)edit.Command).ExecuteAsync(null!, CancellationToken.None);
                Assert.Equal(BimplusAttributeConfigurationType.Room, Assert.Single(editor.Opened));

                await ((AsyncCommand)sync().OkCommand).ExecuteAsync(null, CancellationToken.None);
                Assert.Equal("Lab", (string)server.GetRoomAttributes(remote)["general"]!["name"]!);

                // The ribbon's IFC configuration menu opens too; its first build has no earlier entries to unhook.
                client.Rebind<Frontend.Infrastructure.Preferences.IUserPreferenceService>().ToConstant(new Galtenix.Tests.FrontendControlsWPF.ColumnBuilderTests.TestPreferences());
                Assert.NotNull(ribbon.Single(item => item.MenuItemProvider is Desktop.Ifc.AttributeConfigurations.RoomIfcConfigurationsMenuItemProvider).MenuItemProvider.MenuItems);
            }
            finally
            {
                executer.ExecuteNonQuery("DELETE FROM external_app_configuration WHERE id = :configuration", new ParamDictionary { { "configuration", configuration } });
            }
        }
    }
}
