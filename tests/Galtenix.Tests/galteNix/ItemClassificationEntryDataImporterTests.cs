using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>Setting classifications on many items at once. The legacy records query through the program's container, which other tests configure too.</summary>
[Collection("VoQueryLegacyTests")]
public class ItemClassificationEntryDataImporterTests
{
    [Fact]
    public void New_changed_and_deleted_entries_are_written_in_one_batch_and_the_row_is_marked_affected()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            var typeId = Convert.ToInt32(executer.ExecuteScalar("INSERT INTO classification_type (name, is_item_classification) VALUES ('NKKN 029', true) RETURNING id", new ParamDictionary()));
            var entryA = Convert.ToInt32(executer.ExecuteScalar($"INSERT INTO classification_entry (type_id, code) VALUES ({typeId}, 'A') RETURNING id", new ParamDictionary()));
            var entryB = Convert.ToInt32(executer.ExecuteScalar($"INSERT INTO classification_entry (type_id, code) VALUES ({typeId}, 'B') RETURNING id", new ParamDictionary()));
            executer.ExecuteNonQuery($"INSERT INTO article_classification VALUES (90291, {typeId}, {entryA}), (90292, {typeId}, {entryA})", new ParamDictionary());

            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            var changed = new ItemClassificationEntryData(90291, entryA, typeId, "1.1");
            changed.ClassificationEntryId = entryB;
            var deleted = new ItemClassificationEntryData(90292, entryA, typeId, "1.2") { Deleted = true };
            var added = new ItemClassificationEntryData(90293, typeId, "1.3") { NewEntry = true };
            added.ClassificationEntryId = entryA;
            var untouched = new ItemClassificationEntryData(90294, entryA, typeId, "1.4");

            var importer = new ItemClassificationEntryDataImporter();
            importer.AddEntryData(changed);
            importer.AddEntryData(deleted);
            importer.AddEntryData(added);
            importer.AddEntryData(untouched);
            var logger = new MsgLogger();
            importer.Save(project, logger);

            Assert.True(logger.CurrentRowAffected);
            Assert.Equal((long)entryB, Convert.ToInt64(executer.ExecuteScalar($"SELECT classification_entry_id FROM article_classification WHERE article_id = 90291 AND classification_type_id = {typeId}", new ParamDictionary())));
            Assert.Equal(0L, executer.ExecuteScalar($"SELECT count(*) FROM article_classification WHERE article_id IN (90292, 90294) AND classification_type_id = {typeId}", new ParamDictionary()));
            Assert.Equal((long)entryA, Convert.ToInt64(executer.ExecuteScalar($"SELECT classification_entry_id FROM article_classification WHERE article_id = 90293 AND classification_type_id = {typeId}", new ParamDictionary())));
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM classification_type WHERE name = 'NKKN 029'", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
