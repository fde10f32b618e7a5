using Desktop.Ifc;
using Desktop.Ifc.Articles;
using Domain;
using Domain.Services;
using Frontend.Controls.WPF.MultiThreading;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Preferences;
using Frontend.Integration;
using Frontend.WPF.View;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.IntegrationIfc;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.TypeDiscovery;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Systems;
using Integration.Ifc;
using Ninject;
using Npgsql;
using Torvoza.Galtenix.Configuration;
using Xunit;

namespace Galtenix.Tests.DesktopIfc;

/// <summary>
/// The IFC viewer pane's event handler, as the IFC desktop module binds it, colours the
/// model objects of the occurrences selected in its scope (their stored IFC GUIDs), or their rooms
/// when the user's preference says so; the connected model's systems give the members and spaces
/// a system selection shows.
/// </summary>
[Collection(nameof(IfcEngineDataSourceTests))]
public sealed class IfcViewerEventHandlerTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly StandardKernel kernel = new(new IntegrationIfcModule(), new DesktopIfcModule(), new DomainServicesModule(),
        new OrmNinjectModule(), new FrontendIntegrationModule());
    private readonly Mediator scope = new("viewer test");

    public IfcViewerEventHandlerTests()
    {
        kernel.Bind<ISqlExecuter>().ToConstant(executer);
        kernel.Bind<Mediator>().ToConstant(scope);
        kernel.Bind<IAsyncHelper>().To<AtOnce>();
        kernel.Bind<IProject>().ToConstant(new Project());
        kernel.Bind<IUserPermission>().ToConstant(new User());
        kernel.Bind<IItemCache>().ToConstant(new NoStoredConfigurations());
        kernel.Bind<IInstancesOf<IExternalDataSource>>().ToMethod(c => new Sources(c.Kernel.Get<IfcEngineDataSource>()));
        kernel.Get<IfcEngineDataSource>().Connect(TestDatabase.ConnectionString, "model 022 viewer");
    }

    public void Dispose()
    {
        kernel.Get<IfcEngineDataSource>().Disconnect();
        kernel.Dispose();
        executer.Dispose();
    }

    private sealed class Sources(params IExternalDataSource[] sources) : IInstancesOf<IExternalDataSource>
    {
        public IEnumerator<IExternalDataSource> GetEnumerator() => ((IEnumerable<IExternalDataSource>)sources).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    private sealed class Project : IProject
    {
        public string Id => "P-viewer";
        public string DatabaseName => "galtenix";
        public string ServerName => "localhost";
    }

    private sealed class User : IUserPermission
    {
        public bool IsAdmin => false;
        public bool IsAddonAdmin => false;
        public PermissionLevel RoomRights => PermissionLevel.Read;
        public PermissionLevel EquipmentRights => PermissionLevel.Read;
        public PermissionLevel SystemRights => PermissionLevel.Read;
        public PermissionLevel TenderRights => PermissionLevel.Read;
        public PermissionLevel ConsignationRights => PermissionLevel.Read;
        public PermissionLevel TdbRights => PermissionLevel.Read;
        public PermissionLevel ModelStoreRights => PermissionLevel.Read;
        public bool IsRDSFlagRestricted => false;
        public IList<string> RdsFlags { get; } = new List<string>();
        public IList<string> ArticleSpecificationFlags { get; } = new List<string>();
        public bool Has(Permission permission) => false;
    }

    private sealed class NoStoredConfigurations : IItemCache
    {
        public IEnumerable<T> Items<T>() where T : DbParametricItem, new() => Enumerable.Empty<T>();
        public void Preload<T>() where T : DbParametricItem, new() { }
        public bool ClearCache<T>() where T : DbParametricItem, new() => true;
    }

    private sealed class AtOnce : IAsyncHelper
    {
        public void Async(IView view, Action doWorkInBackground, Action doWorkOnMainDispatcher)
        {
            doWorkInBackground();
            doWorkOnMainDispatcher();
        }

        public void SetAdornerText(string text) { }
    }

    /// <summary>Stands in for the viewer (Octaga, WinForms), keeping what the handler asks of it.</summary>
    private sealed class Viewer : IIfcViewerNavigationHandler
    {
        public List<string> Calls { get; } = new();
        public event global::Integration.IfcViewer.OctagaViewerForm.ViewerReadyHandler ViewerReady { add { } remove { } }
        public IfcViewerNavigationHandler.ViewType CurrentViewType => default;
        public bool Isolate { get; set; }
        public Dictionary<string, System.Drawing.Color> MarkedObjects { get; } = new();
        public bool SpacesHidden => false;
        public void ClearHighlightedAndColoredObjects() => Calls.Add("clear");
        public void ColorObjects(System.Drawing.Color color, IEnumerable<string> guids) => Calls.Add("colour");
        public void ReColorObjects() => Calls.Add("recolour");
        public void Reset(IfcViewerNavigationHandler.ViewType resetViewType) => Calls.Add("reset");
        public void SetOnlyTheseObjectsHighlighted(IEnumerable<string> guids, IfcViewerNavigationHandler.HighlightMode mode) => Calls.Add("highlight");
        public void SetViewPoint(IfcViewerNavigationHandler.ViewPoints point) => Calls.Add("view point");
        public void SetViewType(IfcViewerNavigationHandler.ViewType type, IEnumerable<string> filterGuids = null) => Calls.Add("view type");
        public void ShowOnly(IEnumerable<string> guids) => Calls.Add("show only");
        public void ToggleIsolate() => Calls.Add("isolate");
        public void ToggleShowSpaces() => Calls.Add("spaces");
        public void ZoomIn() => Calls.Add("zoom in");
        public void ZoomInClip() => Calls.Add("zoom clip");
        public void ZoomInTop() => Calls.Add("zoom top");
        public void ZoomOut() => Calls.Add("zoom out");
        public void ZoomInTopOnColoredObjects() => Calls.Add("zoom coloured");
    }

    /// <summary>
    /// As Initialize gives the handler the viewer's navigation; Initialize itself also subscribes to
    /// the viewer form's ready event, whose type (WinForms) does not load here.
    /// </summary>
    private static Viewer Initialize(BaseIfcViewerEventHandler handler)
    {
        var viewer = new Viewer();
        typeof(BaseIfcViewerEventHandler).GetProperty("NavigationHandler", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
            .SetValue(handler, viewer);
        return viewer;
    }

    private sealed class Preferences(bool highlightOccurrences) : IUserPreferenceService
    {
        public object GetPreference(string key, object defaultValue) => key == "viewer-highlight-occurrences" ? highlightOccurrences : defaultValue;
        public void SetUserPreferenceValue(string key, object value) { }
        public void SetUserProjectPreferenceValue(string key, object value) { }
    }

    /// <summary>
    /// The viewer itself (Octaga, WinForms) does not run here: the handler is made as the module
    /// binds it, and the model objects it colours for selected occurrences in item mode are the
    /// GUIDs the occurrence service reads for them.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void The_viewers_handler_follows_the_highlight_preference_and_colours_the_occurrences_stored_guids(bool highlightOccurrences)
    {
        var article = Convert.ToInt32(executer.ExecuteScalar("INSERT INTO article (no, name) VALUES ('V-1', 'Lamp') RETURNING article_id", new ParamDictionary()));
        var occurrenceId = Convert.ToInt32(executer.ExecuteScalar($"INSERT INTO occurrence (occurrence_no, article_id) VALUES ('V', {article}) RETURNING occurrence_id", new ParamDictionary()));
        executer.ExecuteNonQuery("DELETE FROM occurrence_guid WHERE ifc_guid LIKE 'viewer-guid-%'", new ParamDictionary());
        executer.ExecuteNonQuery($"INSERT INTO occurrence_guid (occurrence_id, ifc_guid) VALUES ({occurrenceId}, 'viewer-guid-1'), ({occurrenceId}, 'viewer-guid-2')", new ParamDictionary());
        kernel.Bind<IUserPreferenceService>().ToConstant(new Preferences(highlightOccurrences));

        var handler = Assert.IsType<ArticleIfcViewerEventHandler>(kernel.Get<BaseIfcViewerEventHandler>());

        Assert.Equal(highlightOccurrences ? BaseIfcViewerEventHandler.HighlightOccurrenceOption.Item : BaseIfcViewerEventHandler.HighlightOccurrenceOption.RoomOccursIn,
            handler.HighlightArticleOption);
        Assert.Equal(new[] { "viewer-guid-1", "viewer-guid-2" },
            kernel.Get<IArticleOccurrenceService>().GetGuidsForOccurrences(new[] { new Occurrence { Id = occurrenceId }, new Occurrence { Id = occurrenceId } }).OrderBy(g => g));
        handler.UnsubscribeFromEvents();
    }

    [Fact]
    public void A_handler_unsubscribed_from_events_leaves_the_viewer_alone_after_a_reconnect()
    {
        kernel.Bind<IUserPreferenceService>().ToConstant(new Preferences(true));
        var handler = kernel.Get<BaseIfcViewerEventHandler>();
        var viewer = Initialize(handler);
        handler.UnsubscribeFromEvents();

        var dataSource = kernel.Get<IfcEngineDataSource>();
        dataSource.Disconnect();
        dataSource.Connect(TestDatabase.ConnectionString, "model 022 viewer");
        scope.For<Article>().Selection.Highlight.FireAfter(new Article());

        Assert.Empty(viewer.Calls);
        GC.KeepAlive(handler);
    }

    [Fact]
    public void The_models_systems_give_their_members_and_the_spaces_these_are_in()
    {
        using (var command = new NpgsqlCommand("""
            DELETE FROM ifc_instance WHERE instanceid BETWEEN 9870 AND 9879;
            DELETE FROM ifc_aggregate WHERE aggregateid BETWEEN 9870 AND 9879;
            INSERT INTO ifc_ifcsystem (instanceid, type, globalid, name, isgroupedby) VALUES (9870, 'IfcSystem', 'viewer-system', '360.02', 9875);
            INSERT INTO ifc_ifcrelassignstogroup (instanceid, type, globalid, relatinggroup, relatedobjects) VALUES (9871, 'IfcRelAssignsToGroup', 'viewer-group', 9870, 9876);
            INSERT INTO ifc_ifcflowterminal (instanceid, type, globalid, name, containedinstructure) VALUES (9872, 'IfcFlowTerminal', 'viewer-lamp', 'Lamp', 9877);
            INSERT INTO ifc_ifcrelcontainedinspatialstructure (instanceid, type, globalid, relatingstructure, relatedelements) VALUES (9873, 'IfcRelContainedInSpatialStructure', 'viewer-contained', 9874, 9878);
            INSERT INTO ifc_ifcspace (instanceid, type, globalid, name) VALUES (9874, 'IfcSpace', 'viewer-space', '1.01');
            INSERT INTO ifc_aggregate (aggregateid, position, memberid) VALUES (9875, 0, 9871), (9876, 0, 9872), (9877, 0, 9873), (9878, 0, 9872);
            """, executer.Connection))
        {
            command.ExecuteNonQuery();
        }

        var systems = kernel.Get<IIfcDataSource>().GetObjectHandler<Domain.System, IExternalSystem>().GetExternalItems();

        var system = Assert.IsType<global::Integration.Ifc.Systems.IfcSystem>(Assert.Single(systems, s => s.Id == "viewer-system"));
        Assert.Equal(new[] { "viewer-lamp" }, system.GetRelatedObjectsGlobalIds());
        Assert.Equal(new[] { "viewer-space" }, system.GetRelatedComponentsContainedInRoomGlobalIds());
    }
}
