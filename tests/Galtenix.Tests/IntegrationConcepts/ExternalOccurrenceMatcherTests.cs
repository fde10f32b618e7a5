using Domain;
using Domain.Services;
using Frontend.Integration;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.TypeDiscovery;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Ifc;
using Integration.Ifc.Articles;
using Integration.Concepts;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Ninject;
using Npgsql;
using Torvoza.Galtenix.Configuration;
using Article = Domain.Article;
using BaseAppData = Torvoza.Galtenix.Classes.BaseAppData;
using ProjectBase = Torvoza.Galtenix.Classes.ProjectBase;
using Galtenix.Tests.TorvozaGaltenix;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

/// <summary>
/// The occurrence comparison (033's occurrence match list, through its row provider): 035's
/// matcher, as the integration module binds it, compares an article's planned occurrences in the
/// test database with the connected IFC model's instances of its type, room by room.
/// </summary>
// The room configuration is built over the open project: ProjectBase is set, as its tests do.
[Collection(nameof(ProjectBaseTests))]
public sealed class ExternalOccurrenceMatcherTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly StandardKernel kernel = new(new IntegrationIfcModule(), new Desktop.Ifc.DesktopIfcModule(), new DomainServicesModule(), new OrmNinjectModule(), new FrontendIntegrationModule());

    private readonly ProjectBase previous = ProjectBase.CurrentInstance;

    public ExternalOccurrenceMatcherTests()
    {
        var user = new User("occ35", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
        var appData = new BaseAppData(executer, "127.0.0.1", "galtenix_test", user);
        ProjectBase.CurrentInstance = new ProjectBase("Builder", "P-occ35", "Hospital", appData, () => executer);
        kernel.Bind<Frontend.Infrastructure.Preferences.IUserPreferenceService>().ToConstant(new Preferences());
        if (Frontend.Infrastructure.DI.Container.NinjectInstance != null)
            Frontend.Infrastructure.DI.Container.NinjectInstance.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            Torvoza.Galtenix.Library.QueryLegacy.StaticExecuterForTestsDoNotEverUse = executer;
        kernel.Bind<ISqlExecuter>().ToConstant(executer);
        kernel.Bind<IProject>().ToConstant(new Project());
        kernel.Bind<IUserPermission>().ToConstant(user);
        kernel.Bind<IItemCache>().ToConstant(new NoStoredConfigurations());
        // In the program the room sync manager comes from the Bimplus module, which is not loaded here.
        kernel.Bind<global::Integration.Concepts.Syncing.ISyncManager<global::Integration.Concepts.ExternalDataSources.Rooms.IExternalRoom, Room>>()
            .To<global::Integration.Concepts.Syncing.SyncManager<global::Integration.Concepts.ExternalDataSources.Rooms.IExternalRoom, Room>>();
        kernel.Rebind<global::Integration.Concepts.Syncing.ISyncManagerFailureHandler>().ToConstant(new Failures());
        kernel.Bind<IInstancesOf<IExternalDataSource>>().ToMethod(c => new Sources(c.Kernel.Get<IfcEngineDataSource>()));
        kernel.Get<IfcEngineDataSource>().Connect(TestDatabase.ConnectionString, "model 035 occurrences");
    }

    public void Dispose()
    {
        kernel.Get<IfcEngineDataSource>().Disconnect();
        kernel.Dispose();
        Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
        Torvoza.Galtenix.Library.QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        ProjectBase.CurrentInstance = previous;
        executer.Dispose();
    }

    private sealed class Sources(params IExternalDataSource[] sources) : IInstancesOf<IExternalDataSource> { public IEnumerator<IExternalDataSource> GetEnumerator() => ((IEnumerable<IExternalDataSource>)sources).GetEnumerator(); System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator(); }
    private sealed class Project : IProject { public string Id => "P-occ35"; public string DatabaseName => "galtenix"; public string ServerName => "localhost"; }
    private sealed class Failures : global::Integration.Concepts.Syncing.ISyncManagerFailureHandler { public bool ShouldCreateExternalAttribute(string externalApplicationName, string externalItemLabel, string attributeLabel) => false; public bool ShouldCancelIfDuplicateKeyValuesInGaltenix() => true; public bool ShouldCancelIfDuplicateExternalKeyValues(string externalApplicationName, string externalItemLabel) => true; }
    private sealed class Preferences : Frontend.Infrastructure.Preferences.IUserPreferenceService { public object GetPreference(string key, object defaultValue) => defaultValue; public void SetUserPreferenceValue(string key, object value) { } public void SetUserProjectPreferenceValue(string key, object value) { } }
    private sealed class NoStoredConfigurations : IItemCache { public IEnumerable<T> Items<T>() where T : DbParametricItem, new() => Enumerable.Empty<T>(); public void Preload<T>() where T : DbParametricItem, new() { } public bool ClearCache<T>() where T : DbParametricItem, new() => true; }

    private int Insert(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, new ParamDictionary()));

    [Fact] // the occurrence comparison (033 OccurrenceMatchListPaneViewModelBase's rows)
    public void Planned_occurrences_and_the_models_instances_of_a_type_compare_room_by_room()
    {
        var level = Insert("INSERT INTO room_function_structure (project_id, no, name) VALUES ('P-occ35', 'OCC35', 'Floor') RETURNING id");
        var rooms = new[] { "1", "2", "3", "4" }.Select(n => Insert($"INSERT INTO room (level, room_func_no, name) VALUES ({level}, 'OCC35-{n}', 'Room {n}') RETURNING id")).ToArray();
        var article = Insert("INSERT INTO article (no, name) VALUES ('OCC35-A', 'Lamp') RETURNING article_id");
        foreach (var (room, quantity) in new[] { (rooms[0], 2), (rooms[1], 1), (rooms[2], 1) })
            Insert($"INSERT INTO occurrence (occurrence_no, article_id, room_id, quantity) VALUES ('OCC35', {article}, {room}, {quantity}) RETURNING occurrence_id");
        // The type OCC35-A types five walls: two in space OCC35-1, two in OCC35-2, one in OCC35-4.
        using (var command = new NpgsqlCommand("""
            DELETE FROM ifc_instance WHERE instanceid BETWEEN 9890 AND 9939;
            DELETE FROM ifc_aggregate WHERE aggregateid BETWEEN 9890 AND 9939;
            INSERT INTO ifc_ifcwalltype (instanceid, type, globalid, name, tag, types) VALUES (9890, 'IfcWallType', 'occ35-type', 'Lamp', 'OCC35-A', 9920);
            INSERT INTO ifc_ifcreldefinesbytype (instanceid, type, globalid, relatingtype, relatedobjects) VALUES (9891, 'IfcRelDefinesByType', 'occ35-bytype', 9890, 9921);
            INSERT INTO ifc_ifcspace (instanceid, type, globalid, name, containselements) VALUES (9901, 'IfcSpace', 'occ35-s1', 'OCC35-1', 9923), (9902, 'IfcSpace', 'occ35-s2', 'OCC35-2', 9924), (9904, 'IfcSpace', 'occ35-s4', 'OCC35-4', 9925);
            INSERT INTO ifc_ifcrelcontainedinspatialstructure (instanceid, type, globalid, relatingstructure, relatedelements) VALUES
              (9911, 'IfcRelContainedInSpatialStructure', 'occ35-c1', 9901, 9926), (9912, 'IfcRelContainedInSpatialStructure', 'occ35-c2', 9902, 9927), (9914, 'IfcRelContainedInSpatialStructure', 'occ35-c4', 9904, 9928);
            INSERT INTO ifc_ifcwall (instanceid, type, globalid, name, containedinstructure) VALUES
              (9893, 'IfcWall', 'occ35-e1', 'L1', 9930), (9894, 'IfcWall', 'occ35-e2', 'L2', 9930), (9895, 'IfcWall', 'occ35-e3', 'L3', 9931),
              (9896, 'IfcWall', 'occ35-e4', 'L4', 9931), (9897, 'IfcWall', 'occ35-e5', 'L5', 9932);
            INSERT INTO ifc_aggregate (aggregateid, position, memberid) VALUES (9920, 0, 9891), (9921, 0, 9893), (9921, 1, 9894), (9921, 2, 9895), (9921, 3, 9896), (9921, 4, 9897),
              (9923, 0, 9911), (9924, 0, 9912), (9925, 0, 9914), (9926, 0, 9893), (9926, 1, 9894), (9927, 0, 9895), (9927, 1, 9896), (9928, 0, 9897),
              (9930, 0, 9911), (9931, 0, 9912), (9932, 0, 9914);
            """, executer.Connection))
        {
            command.ExecuteNonQuery();
        }
        // The type is linked with the article as the article handler would (its configuration needs
        // the legacy project's import attributes).
        var type = kernel.Get<Func<IIfcObjectStore>>()().GetAllWithSubtypes<IfcTypeProduct>().Single(t => (string)t.GlobalId == "occ35-type");
        var linked = new[] { LinkedItem.Create<IExternalArticle, Article>(new IfcArticle(type), kernel.Get<IDbItemBuilderFactory>().Get<Article>().GetItem(article)) };
        var roomKey = kernel.Get<IIfcConfigurationProvider>().GetCurrentRoomAttributeConfiguration().KeyAttributeDefinition.GaltenixAttributeDefinition;

        var results = kernel.Get<IExternalOccurrenceMatcher>().GetMatchedOccurrences(linked, new[] { roomKey }).ToList();

        Assert.Equal(new[]
            {
                ("OCC35-1", OccurrenceMatchResultType.OccurrenceMatch, 2m, 2),
                ("OCC35-2", OccurrenceMatchResultType.OccurrenceQuantityMismatch, 1m, 2),
                ("OCC35-3", OccurrenceMatchResultType.NoOccurrenceMatch_PositionDataMissing, 1m, 0),
                ("OCC35-4", OccurrenceMatchResultType.NoOccurrenceMatch_ConnectionToGaltenixMissing, 0m, 1),
            },
            results.Select(r => (r.ExternalRoom?.Number ?? r.PlannedOccurrences.First().Room.RoomFunctionNumber, r.OccurrenceMatchResultType,
                r.PlannedOccurrences.Sum(o => o.Quantity), r.ExternalInstances.Count())).OrderBy(r => r.Item1));
        Assert.All(results, r => Assert.Equal(article, r.PlannedArticle.Id));
        Assert.Throws<ArgumentException>(() => kernel.Get<IExternalOccurrenceMatcher>().GetMatchedOccurrences(linked.Take(0).ToList(), new[] { roomKey }));
    }
}
