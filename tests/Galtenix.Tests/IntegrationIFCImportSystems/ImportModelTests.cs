using Domain;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Integration.IFCImport.Systems.Model;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.IntegrationIFCImportSystems;

/// <summary>
/// What the systems import shows of the project's articles and systems: an article by its
/// number-giving classification code, name and number; a system by number and name, editable only
/// with write rights on systems.
/// </summary>
public sealed class ImportModelTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public ImportModelTests()
    {
        // Rows written here are rolled back at the end.
        executer.BeginTransaction();
    }

    public void Dispose() => executer.Dispose();

    private sealed class Permissions(PermissionLevel systemRights) : IUserPermission
    {
        public PermissionLevel SystemRights => systemRights;
        public PermissionLevel EquipmentRights => PermissionLevel.Read;
        public bool IsAdmin => false;
        public bool IsAddonAdmin => false;
        public PermissionLevel RoomRights => PermissionLevel.Read;
        public PermissionLevel TenderRights => PermissionLevel.Read;
        public PermissionLevel ConsignationRights => PermissionLevel.Read;
        public PermissionLevel TdbRights => PermissionLevel.Read;
        public PermissionLevel ModelStoreRights => PermissionLevel.Read;
        public bool IsRDSFlagRestricted => false;
        public IList<string> RdsFlags { get; } = new List<string>();
        public IList<string> ArticleSpecificationFlags { get; } = new List<string>();
        public bool Has(Permission permission) => false;
    }

    [Fact]
    public void An_article_is_labelled_by_its_number_giving_item_code_and_a_system_by_number_and_name()
    {
        using (var command = new NpgsqlCommand("""
            WITH item AS (INSERT INTO classification_type (name, is_item_classification, is_number_giving) VALUES ('TFM component', true, true) RETURNING id),
                 other AS (INSERT INTO classification_type (name, is_item_classification) VALUES ('Status', true) RETURNING id),
                 ry AS (INSERT INTO classification_entry (type_id, code, name) SELECT id, 'RY', 'Smoke detector' FROM item RETURNING id, type_id),
                 st AS (INSERT INTO classification_entry (type_id, code, name) SELECT id, 'A', 'Approved' FROM other RETURNING id, type_id),
                 art AS (INSERT INTO article (no, name) VALUES ('100', 'Smoke detector optical') RETURNING article_id)
            INSERT INTO article_classification (article_id, classification_type_id, classification_entry_id)
            SELECT art.article_id, st.type_id, st.id FROM art, st UNION ALL SELECT art.article_id, ry.type_id, ry.id FROM art, ry;
            INSERT INTO tdb_system (project_id, no, name, guid) VALUES ('P1', '360.001', 'Fire alarm', 'ifc-system-guid');
            """, executer.Connection))
        {
            command.ExecuteNonQuery();
        }

        var article = new DbItemBuilder<Article>(DbItemMapperManager.GetInstance<Article>(), executer)
            .Filter(w => w.Where(a => a.Number).IsEqualTo("100")).Get().Single();
        Assert.Equal("RY: Smoke detector optical (100)", new ImportArticle(article).Label);

        var system = new ImportSystem(new DbItemBuilder<Domain.System>(DbItemMapperManager.GetInstance<Domain.System>(), executer)
            .Filter(w => w.Where(s => s.Guid).IsEqualTo("ifc-system-guid")).Get().Single(), (ClassificationEntry)null);
        Assert.Equal("360.001 Fire alarm", system.Label);
        Assert.Null(system.Classification);
        Assert.True(system.IsEditable(new Permissions(PermissionLevel.Write)));
        Assert.False(system.IsEditable(new Permissions(PermissionLevel.Read)));
    }

    [Fact]
    public void The_classification_cache_finds_codes_of_its_type_and_the_articles_classified_with_a_code_or_its_sub_codes()
    {
        int typeId;
        using (var command = new NpgsqlCommand("""
            WITH ns AS (INSERT INTO classification_type (name, is_item_classification, is_system_classification) VALUES ('NS 3451', true, true) RETURNING id),
                 other AS (INSERT INTO classification_type (name) VALUES ('Other') RETURNING id),
                 e AS (INSERT INTO classification_entry (type_id, code, name)
                       SELECT id, '36', 'Fire alarm' FROM ns UNION ALL SELECT id, '360', 'Detection' FROM ns UNION ALL SELECT id, '44', 'Lighting' FROM ns
                       UNION ALL SELECT id, '37', 'Other type' FROM other RETURNING id, type_id, code),
                 a AS (INSERT INTO article (no, name) VALUES ('A1', 'Central'), ('A2', 'Detector'), ('A3', 'Lamp') RETURNING article_id, no),
                 m AS (INSERT INTO article_classification (article_id, classification_type_id, classification_entry_id)
                       SELECT a.article_id, e.type_id, e.id FROM a JOIN e ON (a.no, e.code) IN (('A1', '36'), ('A2', '360'), ('A3', '44')))
            SELECT id FROM ns;
            """, executer.Connection))
        {
            typeId = (int)command.ExecuteScalar()!;
        }

        var cache = new ClassificationEntryCacheManager(new ClassificationType { Id = typeId },
            new DbItemBuilder<ClassificationEntry>(DbItemMapperManager.GetInstance<ClassificationEntry>(), executer),
            new DbItemBuilder<Article>(DbItemMapperManager.GetInstance<Article>(), executer));

        Assert.Equal("Detection", cache.GetClassificationEntryByCode("360").Name);
        Assert.Null(cache.GetClassificationEntryByCode("37"));
        Assert.Equal(new[] { "A1" }, cache.GetArticlesForClassification("36", ClassificationEntryFilters.IncludeIndirectMatches.No).Select(a => a.Number));
        Assert.Equal(new[] { "A1", "A2" }, cache.GetArticlesForClassification("36", ClassificationEntryFilters.IncludeIndirectMatches.Yes).Select(a => a.Number).OrderBy(n => n));
        Assert.Empty(cache.GetArticlesForClassification("37", ClassificationEntryFilters.IncludeIndirectMatches.Yes));
    }
}
