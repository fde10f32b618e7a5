using Domain;
using Domain.Services;
using Domain.Services.Systems;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;
using Integration.IFCImport.Systems.ImportConfiguration;
using Integration.IFCImport.Systems.Model;
using Npgsql;
using Xunit;
using ConfigurationDto = Integration.IFCImport.Systems.ImportConfiguration.Domain.TdbIfcImportConfiguration;

namespace Galtenix.Tests.IntegrationIFCImportSystems;

/// <summary>
/// The systems import over a small IFC model (a fire alarm system grouping two smoke
/// detectors) and PostgreSQL: the system is written with its system classification and the
/// model's GlobalId, the detectors become one occurrence of a new article classified with the
/// component code, with their GUIDs, system membership and primary system; a second import finds
/// the system, the stored component and its classification again.
/// </summary>
[Collection(nameof(Galtenix.Tests.IntegrationIfc.IfcEngineDataSourceTests))]
public sealed class ImportSystemsTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public ImportSystemsTests()
    {
        using (var connection = TestDatabase.Open())
        using (var command = new NpgsqlCommand("""
            TRUNCATE ifc_instance, ifc_aggregate;
            INSERT INTO ifc_ifcsystem (instanceid, type, globalid, name, isgroupedby) VALUES (50, 'IfcSystem', 'fire-alarm-system', 'Fire alarm', 200);
            INSERT INTO ifc_ifcrelassignstogroup (instanceid, type, globalid, relatinggroup, relatedobjects) VALUES (51, 'IfcRelAssignsToGroup', 'group-rel', 50, 201);
            INSERT INTO ifc_ifcflowterminal (instanceid, type, globalid, name) VALUES (52, 'IfcFlowTerminal', '0K7w7JN6P0ZRSNa3MfkRD1', 'Smoke detector'), (53, 'IfcFlowTerminal', '0K7w7JN6P0ZRSNa3MfkRD2', 'Smoke detector');
            INSERT INTO ifc_aggregate (aggregateid, position, memberid) VALUES (200, 0, 51), (201, 0, 52), (201, 1, 53);
            """, connection))
        {
            command.ExecuteNonQuery();
        }

        // The project's rows written here are rolled back at the end.
        executer.BeginTransaction();
    }

    public void Dispose() => executer.Dispose();

    private sealed class Project : IProject
    {
        public string Id => "P1";
        public string DatabaseName => "galtenix";
        public string ServerName => "localhost";
    }

    private sealed class Persisters(NpgsqlTestExecuter executer)
    {
        public IDbItemPersister<T> Get<T>() where T : DbParametricItem => new DbItemPersisterBase<T>(DbItemMapperManager.GetInstance<T>(), executer);
    }

    private DbItemBuilder<T> Builder<T>() where T : DbParametricItem => new(DbItemMapperManager.GetInstance<T>(), executer);

    private object? Scalar(string sql) => executer.ExecuteScalar(sql, null!);

    [Fact]
    public void A_model_system_and_its_elements_are_written_with_classifications_guids_and_membership_and_found_again()
    {
        executer.ExecuteNonQuery("""
            INSERT INTO classification_type (name, is_item_classification, is_number_giving) VALUES ('TFM component', true, true);
            INSERT INTO classification_type (name, is_item_classification, is_system_classification, is_number_giving) VALUES ('TFM system', true, true, true);
            INSERT INTO classification_entry (type_id, code, name) SELECT id, 'RY', 'Smoke detector' FROM classification_type WHERE name = 'TFM component';
            INSERT INTO classification_entry (type_id, code, name) SELECT id, '360', 'Fire alarm' FROM classification_type WHERE name = 'TFM system';
            """, null!);
        var types = Builder<ClassificationType>().Get();
        var itemType = types.Single(t => t.Name == "TFM component");
        var systemType = types.Single(t => t.Name == "TFM system");

        var persisters = new Persisters(executer);
        var propertyMappers = ItemPropertyMapperFactory.CreateNew();
        var itemCache = new ClassificationEntryCacheManager(itemType, Builder<ClassificationEntry>(), Builder<Article>());
        var systemCache = new ClassificationEntryCacheManager(systemType, Builder<ClassificationEntry>(), Builder<Article>());
        ImportComponentLoader NewLoader() => new(itemType, executer, (OccurrenceMapper)DbItemMapperManager.GetInstance<Occurrence>(),
            new OccurrenceMapperBuilder(DbItemMapperManager.GetInstance<Occurrence>(), executer), propertyMappers);
        ImportSystemsManager NewSystemsManager() => new(systemCache, NewLoader(), new SystemMapperBuilder(DbItemMapperManager.GetInstance<Domain.System>(), executer),
            new Project(), propertyMappers.Get<Domain.System>(), persisters.Get<Domain.System>());
        var articlePersister = new ImportArticlePersister(itemType, systemType, propertyMappers.Get<Article>(), persisters.Get<Article>(), Builder<ArticleLevel>(), persisters.Get<ArticleLevel>());
        var componentPersister = new ImportComponentPersister(new CreateOccurrenceService(persisters.Get<Occurrence>()), new OccurrenceIfcGuidPersister(executer),
            articlePersister, new PrimarySystemService(executer), persisters.Get<Occurrence>(), persisters.Get<Article>(), systemCache, propertyMappers,
            new DbItemBuilderFactory(() => executer, () => null, DbItemMapperFactory.Instance), executer);

        var ifcSystem = new IfcObjectStore(TestDatabase.ConnectionString).GetAllWithSubtypes<IfcSystem>().Single();
        var detectors = ifcSystem.IsGroupedBy.SelectMany(r => r.RelatedObjects).OfType<IfcElement>().ToList();
        var manager = NewSystemsManager();
        var logger = new MidafenImportLogger();

        // What ImportSystemsCommand does for an included, classified system and its component.
        var system = manager.CreateNewSystem(ifcSystem.Name, manager.GetClassificationByCode("360"));
        system.SetGuid(ifcSystem.GlobalId);
        Assert.True(manager.Save(system));
        var component = componentPersister.ImportComponent(new ImportNewArticle("Smoke detector optical"),
            new ImportComponentClassification(itemCache.GetClassificationEntryByCode("RY")), detectors, itemCache, null, logger);
        componentPersister.SetSystemMembership(component, system, true);
        componentPersister.SetSystemMembership(component, system, true);

        var systemId = system.System.Id;
        var occurrenceId = component.Occurrence.Id;
        Assert.Equal("fire-alarm-system", Scalar($"SELECT guid FROM tdb_system WHERE id = {systemId}"));
        Assert.Equal("360", Scalar($"SELECT e.code FROM system_classification c JOIN classification_entry e ON e.id = c.classification_entry_id WHERE c.system_id = {systemId}"));
        Assert.Equal("RY", Scalar($"SELECT e.code FROM occurrence o JOIN article_classification c ON c.article_id = o.article_id JOIN classification_entry e ON e.id = c.classification_entry_id WHERE o.occurrence_id = {occurrenceId}"));
        Assert.Equal("XX", Scalar($"SELECT l.no FROM occurrence o JOIN article a ON a.article_id = o.article_id JOIN article_func_structure l ON l.id = a.level_id WHERE o.occurrence_id = {occurrenceId}"));
        Assert.Equal(2L, Scalar($"SELECT count(*) FROM occurrence_guid WHERE occurrence_id = {occurrenceId} AND ifc_guid IN ('0K7w7JN6P0ZRSNa3MfkRD1', '0K7w7JN6P0ZRSNa3MfkRD2')"));
        Assert.Equal(1L, Scalar($"SELECT count(*) FROM system_occurrence_map WHERE system_id = {systemId} AND occurrence_id = {occurrenceId}"));
        Assert.Equal(systemId, Scalar($"SELECT system_id FROM primary_system WHERE occurrence_id = {occurrenceId}"));
        Assert.Single(logger.AddedArticles);

        // A second import reads the stored system, its component and their classifications back.
        var again = NewSystemsManager();
        var found = Assert.Single(again.GetSystemsByClassification(again.GetClassificationByCode("360")));
        Assert.Equal(systemId, found.Id);
        Assert.Equal("360", found.Classification.Code);
        Assert.Equal("360", again.GetSystemById(systemId).Classification.Code);
        var loader = NewLoader();
        Assert.Equal(occurrenceId, loader.GetExistingComponentId(detectors[1]));
        var configuration = new TdbImportConfiguration(new ConfigurationDto(), null!, null!, null!);
        var stored = Assert.Single(again.GetComponentsForSystem(found, configuration));
        Assert.Equal("RY", ((IImportComponent)stored).GetClassification().Classification);
    }
}
