using System.Linq;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// The TDB document tree's groupings (TdbFolderAndMetaFolderTreeWindow: by contract, system and TFM type; nothing
/// in the first commit creates that window): a grouping level built the way the tree builds it counts the documented
/// items of each type, and a grouping node lists the documents of the systems and components within its limits
/// (a component's documents being its own and its standard component's).
/// </summary>
[Collection("VoQueryLegacyTests")]
public class TdbDocumentGroupingTests
{
    private static void Run(System.Action<Project> test)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            executer.ExecuteNonQuery(@"
                INSERT INTO project (id, name) VALUES ('P3068', 'Hospital') ON CONFLICT DO NOTHING;
                INSERT INTO tdb_contract (no, name, project_id) VALUES ('K1', 'Fire works', 'P3068');
                INSERT INTO tdb_system_classification (id, parent, name, system_number) VALUES (30681, NULL, 'Fire', '3068'), (30682, 30681, 'Alarm', '30681');
                INSERT INTO tdb_system (id, project_id, name, classification_id, contract_no) VALUES (30681, 'P3068', 'Main', 30682, 'K1');
                INSERT INTO tdb_component_classification (classification, name) VALUES ('RY3068', 'Detector') ON CONFLICT DO NOTHING;
                INSERT INTO tdb_standard_component (id, name) VALUES (30681, 'Detector X');
                INSERT INTO tdb_component (id, system, classification, name, project_id, contract_no, standard_component_id) VALUES
                  (30681, 30681, 'RY3068', 'Hall', 'P3068', 'K1', 30681), (30682, 30681, 'RY3068', 'Stair', 'P3068', NULL, NULL);
                INSERT INTO tdb_file (fileid, document_name, project_id) VALUES (30681, 'system.pdf', 'P3068'), (30682, 'own.pdf', 'P3068'), (30683, 'standard.pdf', NULL);
                INSERT INTO tdb_system_file_map VALUES (30681, 30681);
                INSERT INTO tdb_component_file_map VALUES (30682, 30681);
                INSERT INTO tdb_standard_component_file_map VALUES (30683, 30681);
                INSERT INTO tdb_file_folder (folder_id, name, project_id, component_folder) VALUES (30681, 'Manuals', 'P3068', true);
                INSERT INTO tdb_folder_file_map (fileid, folder_id) VALUES (30682, 30681);",
                new ParamDictionary());
            test(LegacyProject.Open(executer, "P3068", LegacyProject.Tester()));
        }
        finally
        {
            executer.ExecuteNonQuery(@"DELETE FROM tdb_file WHERE fileid IN (30681, 30682, 30683); DELETE FROM tdb_file_folder WHERE folder_id = 30681;
                DELETE FROM tdb_system_file_map WHERE system_id = 30681; DELETE FROM tdb_component_file_map WHERE component_id = 30681;
                DELETE FROM tdb_standard_component_file_map WHERE component_id = 30681; DELETE FROM tdb_folder_file_map WHERE folder_id = 30681;
                DELETE FROM tdb_system WHERE id = 30681; DELETE FROM tdb_standard_component WHERE id = 30681;
                DELETE FROM tdb_system_classification WHERE id IN (30682, 30681); DELETE FROM tdb_contract WHERE project_id = 'P3068'", new ParamDictionary());
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    private static string[] Files(TdbGroupByFolder node) =>
        Functions.ToDotNetArray(node.GetFiles()).Cast<TdbFileRecord>().Select(f => f.Name).OrderBy(n => n).ToArray();

    [Theory]
    [InlineData("", "30681 - Alarm 1/1", "RY3068 - Detector 1/2")]
    [InlineData("K1", "30681 - Alarm 1/1", "RY3068 - Detector 1/1")]
    public void The_types_level_counts_the_documented_items_and_each_type_lists_their_documents(string contract, string systems, string components)
    {
        Run(project =>
        {
            var factory = new TdbGetClassificationsFactory(project, new Serial());
            factory.CreateItemsForLevelItem = new TdbGroupByFolder(1, "Contract", project) { LimitToContract = contract };
            var query = new SQLQuery(factory.Query, factory.ExtraParams);
            var types = new System.Collections.Generic.List<TdbGroupByFolder>();
            for (; !query.EOF; query.Skip(1))
                types.Add((TdbGroupByFolder)factory.Create(query, project));
            query.Close();

            Assert.Equal(new[] { systems, components }, types.Select(t => t.Name));
            Assert.Equal(new[] { "system.pdf" }, Files(types[0]));
            Assert.Equal(new[] { "own.pdf", "standard.pdf" }, Files(types[1]));
        });
    }

    /// <summary>A node's limits: contract ('ISNULL' none), document folder, parent of the system's classification.</summary>
    [Theory]
    [InlineData("", 0, 0, "own.pdf standard.pdf system.pdf")]
    [InlineData("ISNULL", 0, 0, "")]
    [InlineData("", 30681, 0, "own.pdf")]
    [InlineData("K1", 0, 30681, "own.pdf standard.pdf system.pdf")]
    [InlineData("", 0, 30682, "")]
    public void A_grouping_node_lists_the_documents_within_its_limits(string contract, int folder, int systemClassification, string files)
    {
        Run(project =>
        {
            var node = new TdbGroupByFolder(1, "Group", project)
                { LimitToContract = contract, LimitToFileFolder = folder, LimitToSystemClassification = systemClassification };

            Assert.Equal(files, string.Join(" ", Files(node)));
        });
    }
}
