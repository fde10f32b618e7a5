using System.Reflection;
using System.ServiceModel;
using ArchiCAD.StandIn;
using Desktop.Common.Events;
using Desktop.Common.Wcf;
using Domain;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.GaltenixClient;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Ninject;
using Frontend.Infrastructure.Preferences;
using Languages;
using Torvoza.Galtenix.ArchiCAD;
using Torvoza.Galtenix.ArchiCAD.Classes;
using Torvoza.Galtenix.Configuration;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;
using Article = Domain.Article;
using Room = Domain.Room;

namespace Galtenix.Tests.TorvozaGaltenixArchiCAD;

/// <summary>
/// The client selects a room in running ArchiCAD. The add-in's handler, started as the
/// bridge starts it, serves the client's calls on the named pipe the client uses (033's address);
/// its WcfService reads the room through the legacy query API and queues the zone selection for
/// ArchiCAD's thread (the ArchiCAD stand-in).
/// </summary>
[Collection("VoQueryLegacyTests")]
public sealed class WcfServiceTests
{
    private const string ZoneNumber = "Zone number";

    private const string ArticleCode = "Article code";

    /// <summary>The room the second zone is linked to.</summary>
    private const int LinkedRoomId = 44101;

    private static readonly string ArticleNumberId = DbItemMapperFactory.Instance.Get<Article>().GetProperty(a => a.Number).StringId;

    /// <summary>The user's preferences (the Windows registry on Windows).</summary>
    private sealed class Preferences : IUserPreferenceService
    {
        public readonly Dictionary<string, object> Values = new();
        public object GetPreference(string key, object defaultValue) => Values.TryGetValue(key, out var value) ? value : defaultValue;
        public void SetUserPreferenceValue(string key, object value) => Values[key] = value;
        public void SetUserProjectPreferenceValue(string key, object value) => Values[key] = value;
    }

    private static readonly Preferences UserPreferences = new();

    /// <summary>The model ArchiCAD has open: two zones, the second linked to a room, and in it two objects of one article and one of another.</summary>
    internal static readonly ArchiCadHost ArchiCad = CreateModel();

    /// <summary>The container of the add-in ArchiCAD has loaded.</summary>
    internal static IKernel AddIn { get; private set; }

    /// <summary>The client's dialog listener the add-in started.</summary>
    private static object DialogListener => typeof(GaltenixHandler).GetField("dialogEventListener", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null);

    /// <summary>
    /// The add-in's container as RegisterBridgeInContainer makes it, the client's (less the modules
    /// whose Load needs WPF), with what the client's WPF module, the Windows registry and the host
    /// application's sign-in give replaced; ArchiCAD's model calls (the stand-in) are bound and the
    /// client's dialog listener started by the add-in's own registration.
    /// </summary>
    private static Func<GaltenixHandler> RegisterAddIn(object bridge, ISqlExecuter executer)
    {
        var kernel = ClientContainerTests.ClientKernel();
        kernel.Rebind<IUserPreferenceService>().ToConstant(UserPreferences);
        kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        // No main window's getter (WPF's module binds it; only the file dialog calls it).
        kernel.Settings.AllowNullInjection = true;
        kernel.Rebind<Frontend.Infrastructure.GetMainWindow>().ToMethod(_ => null);
        kernel.Rebind<Frontend.Infrastructure.Login.ILoginProvider>().ToConstant(new ArchicadLoginTests.SignIn(kernel.Get<Frontend.Infrastructure.Login.ILoginStatus>()));
        GaltenixHandler.RegisterBridgeIn(kernel, bridge);
        AddIn = kernel;
        return () => kernel.Get<GaltenixHandler>();
    }

    private static IDbToModelWcfProxy ClientChannel(NetNamedPipeBinding binding = null) => new ChannelFactory<IDbToModelWcfProxy>(binding ?? new NetNamedPipeBinding(),
        new EndpointAddress(DbToArchiCadWcfClient.BaseAddress + "/" + DbToModelWcfClientBase.EndPointSelectionManager)).CreateChannel();

    /// <summary>Stores an ArchiCAD attribute configuration keyed by one database attribute and one ArchiCAD parameter.</summary>
    private static void StoreConfiguration(NpgsqlTestExecuter executer, string type, string name, bool isDefault, string galtenixKey, string parameter)
    {
        var id = Insert(executer, "INSERT INTO external_app_configuration (name, config_type, available_to_users, is_default) VALUES (@name, @type, true, @isDefault) RETURNING id",
            new ParamDictionary { { "name", name }, { "type", type }, { "isDefault", isDefault } });
        Insert(executer, "INSERT INTO external_app_configuration_element (configuration, galtenix_attribute_id, direction, external_attribute_id) VALUES (@id, @key, 0, @parameter) RETURNING id",
            new ParamDictionary { { "id", id }, { "key", galtenixKey }, { "parameter", parameter } });
    }

    private static ArchiCadHost CreateModel()
    {
        var model = new ArchiCadHost();
        model.AddZone("Z1", new Dictionary<string, string> { [ZoneNumber] = "1.00" });
        model.AddZone("Z2", new Dictionary<string, string> { [ZoneNumber] = "1.01" }, LinkedRoomId);
        model.AddObject("O1", "Z2", new Dictionary<string, string> { [ArticleCode] = "BED-1" });
        model.AddObject("O2", "Z2", new Dictionary<string, string> { [ArticleCode] = "LAMP-2" });
        model.AddObject("O3", "Z2", new Dictionary<string, string> { [ArticleCode] = "BED-1" });
        model.AddObject("O4", "Z1", new Dictionary<string, string> { [ArticleCode] = "BED-1" });
        model.AddObject("3F2504E0-4F89-11D3-9A0C-0305E82C3301", "Z2", new Dictionary<string, string> { [ArticleCode] = "LAMP-2" });
        model.AddObject("00000000-0000-0000-0000-000000000041", "Z1", new Dictionary<string, string> { [ArticleCode] = "LAMP-2" });
        return model;
    }

    /// <summary>
    /// Runs the client's calls against the add-in's service over the named pipe, with the test
    /// database as the add-in's open project.
    /// </summary>
    internal static void WithAddIn(Action<NpgsqlTestExecuter, IDbToModelWcfProxy> calls, bool storeConfigurations = true)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var transaction = executer.BeginTransaction();
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            QueryLegacy.StaticExecuterForTestsDoNotEverUse = executer;
        var previousProject = ProjectBase.CurrentInstance;
        var appData = new BaseAppData(executer, "127.0.0.1", "galtenix_test", new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()));
        ProjectBase.CurrentInstance = new ProjectBase("Builder", "P-1", "Hospital", appData, () => executer);
        if (storeConfigurations)
        {
            StoreConfiguration(executer, ArchicadAttributeConfigurationTypes.Room, "Zones by number", true, "room_func_no", ZoneNumber);
            StoreConfiguration(executer, ArchicadAttributeConfigurationTypes.Article, "Objects by article number", true, ArticleNumberId, ArticleCode);
        }

        ArchiCad.LoadAddIn(new IntPtr(41), bridge => RegisterAddIn(bridge, executer));
        try
        {
            calls(executer, ClientChannel());
        }
        finally
        {
            ArchiCad.UnloadAddIn();
            // The add-in's dialog listener lives as long as ArchiCAD's process: here it stops
            // listening at the unload, so no later request reaches it.
            ((WeakHandlerList)typeof(Messenger).GetField("handlers", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(Messenger.GlobalMessenger)).RemoveTarget(DialogListener, _ => true);
            transaction.Rollback();
            ProjectBase.CurrentInstance = previousProject;
            kernel?.Unbind<ISqlExecuter>();
            QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    private static int Insert(NpgsqlTestExecuter executer, string sql, ParamDictionary parameters = null) => Convert.ToInt32(executer.ExecuteScalar(sql, parameters ?? new ParamDictionary()));

    /// <summary>Once ArchiCAD has unloaded the add-in, the client finds no selection service.</summary>
    [Fact]
    public void After_ArchiCAD_unloads_the_add_in_the_client_finds_no_selection_service()
    {
        WithAddIn((_, _) => { });

        Assert.Throws<EndpointNotFoundException>(() => ClientChannel(new NetNamedPipeBinding { SendTimeout = TimeSpan.FromSeconds(1) }).SelectRoomById(1, out _));
    }

    /// <summary>
    /// ArchiCAD's user opens the room data sheet of the selected zone; the add-in asks for the
    /// room dialog of the zone's room, and the client's dialog listener the add-in started loads that
    /// room and hands it on to the room dialog (a WPF window: here the test takes it in its place).
    /// </summary>
    [Fact]
    public void ArchiCAD_opens_the_data_sheet_of_the_selected_zones_room_through_the_clients_dialog_listener()
    {
        var requests = new List<RequestRoomDialog<Room>>();
        Action<RequestRoomDialog<Room>> onRequest = requests.Add;
        try
        {
            WithAddIn((executer, _) =>
            {
                Messenger.GlobalMessenger.UnsubscribeFrom<RequestRoomDialog<Room>>(DialogListener);
                Messenger.GlobalMessenger.SubscribeTo(onRequest);
                Insert(executer, "INSERT INTO room (id, room_func_no, name) VALUES (@id, '1.01', 'Ward') RETURNING id", new ParamDictionary { { "id", LinkedRoomId } });
                ArchiCad.SelectZone(new AcZoneItem("Z2"));

                Assert.True(ArchiCad.OpenRoomDataSheet(out var errMsg), errMsg);

                var request = Assert.Single(requests);
                Assert.Equal((LinkedRoomId, "Ward", RoomDialogTabType.GeneralInformation), (request.Room.Id, request.Room.Name, request.DefaultTab));
            });
        }
        finally
        {
            Messenger.GlobalMessenger.UnsubscribeFrom<RequestRoomDialog<Room>>(requests);
        }
    }

    /// <summary>
    /// ArchiCAD's user opens the zone configuration editor, and on a selected object the
    /// object configuration editor: the add-in asks for the editor's window (034
    /// AttributeConfigurationEditWindow), which is WPF, so on Linux ArchiCAD gets its message.
    /// </summary>
    [Fact]
    public void ArchiCAD_opens_the_zone_and_the_object_configuration_editor()
    {
        WithAddIn((_, _) =>
        {
            ArchiCad.SelectZone(new AcZoneItem("Z2"));
            Assert.False(ArchiCad.OpenZoneConfiguration(out var errMsg));
            Assert.StartsWith("Could not load file or assembly 'PresentationCore", errMsg);

            ArchiCad.SelectObjectsInModel(new[] { "O1" }, null);
            Assert.False(ArchiCad.OpenObjectConfiguration(out errMsg));
            Assert.StartsWith("Could not load file or assembly 'PresentationCore", errMsg);
        });
    }

    [Fact]
    public void Selecting_a_room_from_the_client_selects_the_zone_whose_key_is_the_rooms_function_number_on_ArchiCADs_next_context_entry()
    {
        WithAddIn((executer, endPoint) =>
        {
            var roomId = Insert(executer, "INSERT INTO room (room_func_no, name) VALUES ('1.01', 'Ward') RETURNING id");

            ArchiCad.ClearSelection();
            Assert.True(endPoint.SelectRoomById(roomId, out var errMsg), errMsg);
            Assert.Null(ArchiCad.SelectedZoneId);
            ArchiCad.EnterContext();
            Assert.Equal("Z2", ArchiCad.SelectedZoneId);

            // A room that is not in the database comes back as a message; nothing is queued for ArchiCAD.
            Assert.False(endPoint.SelectRoomById(roomId + 1000, out errMsg));
            Assert.False(string.IsNullOrEmpty(errMsg));
            ArchiCad.EnterContext();
            Assert.Equal("Z2", ArchiCad.SelectedZoneId);
        });
    }

    [Fact]
    public void Selecting_an_occurrence_selects_the_objects_of_the_article_in_the_rooms_zone_and_a_room_without_zone_clears_the_selection()
    {
        WithAddIn((executer, endPoint) =>
        {
            var roomId = Insert(executer, "INSERT INTO room (room_func_no, name) VALUES ('1.01', 'Ward') RETURNING id");
            var unmodelledRoomId = Insert(executer, "INSERT INTO room (room_func_no, name) VALUES ('9.99', 'Store') RETURNING id");
            var articleId = Insert(executer, "INSERT INTO article (no, name) VALUES ('BED-1', 'Bed') RETURNING article_id");

            Assert.True(ArchiCad.TryGetObjectConfigName(out var configuration));
            Assert.Equal("Objects by article number", configuration);
            Assert.True(endPoint.SelectOccurrenceByRoomAndArticle(roomId, articleId, out var errMsg), errMsg);
            ArchiCad.EnterContext();
            Assert.Equal(new[] { "O1", "O3" }, ArchiCad.SelectedObjectGuids);

            Assert.True(endPoint.SelectOccurrenceByRoomAndArticle(unmodelledRoomId, articleId, out errMsg), errMsg);
            ArchiCad.EnterContext();
            Assert.Empty(ArchiCad.SelectedObjectGuids);
            Assert.Null(ArchiCad.SelectedZoneId);
        });
    }

    [Fact]
    public void Selecting_occurrences_by_IFC_GUID_selects_the_objects_those_GUIDs_stand_for_in_the_model_or_in_the_rooms_zone()
    {
        WithAddIn((executer, endPoint) =>
        {
            var roomId = Insert(executer, "INSERT INTO room (room_func_no, name) VALUES ('1.01', 'Ward') RETURNING id");
            var articleId = Insert(executer, "INSERT INTO article (no, name) VALUES ('LAMP-2', 'Lamp') RETURNING article_id");
            var ifcGuids = new[] { "0$9GJWJuaHqveC0mNeB3C1", "0000000000000000000011" };

            Assert.True(endPoint.SelectOccurrenceByIfcGuid(null, articleId, ifcGuids, out var errMsg), errMsg);
            ArchiCad.EnterContext();
            Assert.Equal(new[] { "3F2504E0-4F89-11D3-9A0C-0305E82C3301", "00000000-0000-0000-0000-000000000041" }, ArchiCad.SelectedObjectGuids);

            Assert.True(endPoint.SelectOccurrenceByIfcGuid(roomId, articleId, ifcGuids, out errMsg), errMsg);
            ArchiCad.EnterContext();
            Assert.Equal(new[] { "3F2504E0-4F89-11D3-9A0C-0305E82C3301" }, ArchiCad.SelectedObjectGuids);

            // A text that is no IFC GUID comes back as a message; nothing is queued for ArchiCAD.
            Assert.False(endPoint.SelectOccurrenceByIfcGuid(null, articleId, new[] { "not-a-guid" }, out errMsg));
            Assert.Contains("not-a-guid", errMsg);
        });
    }

    /// <summary>
    /// Zones are found by the configuration last chosen (the user's preference), else
    /// by the stored default; with none stored by the built-in one, which maps nothing, so the
    /// client's selection is refused with a message and nothing is queued for ArchiCAD.
    /// </summary>
    [Fact]
    public void The_zone_configuration_is_the_last_chosen_else_the_default_and_without_one_a_selection_is_refused()
    {
        WithAddIn((executer, endPoint) =>
        {
            var roomId = Insert(executer, "INSERT INTO room (room_func_no, name) VALUES ('1.01', 'Ward') RETURNING id");
            Assert.True(ArchiCad.TryGetRoomConfigName(out var name));
            Assert.Equal(Language.GetLang("LANG_DEFAULT"), name);
            ArchiCad.ClearSelection();
            Assert.False(endPoint.SelectRoomById(roomId, out var errMsg));
            Assert.False(string.IsNullOrEmpty(errMsg));
            ArchiCad.EnterContext();
            Assert.Null(ArchiCad.SelectedZoneId);

            StoreConfiguration(executer, ArchicadAttributeConfigurationTypes.Room, "Zones by name", false, "name", "Zone name");
            StoreConfiguration(executer, ArchicadAttributeConfigurationTypes.Room, "Zones by number", true, "room_func_no", ZoneNumber);
            ProjectBase.CurrentInstance.Cache.ClearCache<AttributeConfiguration>();
            ProjectBase.CurrentInstance.Cache.ClearCache<AttributeConfigurationElement>();
            Assert.True(ArchiCad.TryGetRoomConfigName(out name));
            Assert.Equal("Zones by number", name);
            Assert.True(endPoint.SelectRoomById(roomId, out errMsg), errMsg);
            ArchiCad.EnterContext();
            Assert.Equal("Z2", ArchiCad.SelectedZoneId);

            UserPreferences.Values["archicad-addon-room-configuration"] = "Zones by name";
            try
            {
                Assert.True(ArchiCad.TryGetRoomConfigName(out name));
                Assert.Equal("Zones by name", name);
            }
            finally
            {
                UserPreferences.Values.Clear();
            }
        }, storeConfigurations: false);
    }
}
