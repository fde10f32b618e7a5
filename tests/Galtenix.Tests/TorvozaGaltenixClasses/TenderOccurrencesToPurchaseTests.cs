using System.Linq;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// The tender's choose-occurrences dialog (TenderAOWin.AddMenuCommand) lists Tender.OccurrencesToPurchase, the room
/// occurrences of its group's articles whose priority the tender takes, and moves the rows chosen into the tender
/// (SaveForPurchase); what is left of an occurrence stays to be chosen.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class TenderOccurrencesToPurchaseTests
{
    private static T[] Items<T>(__Array a) => a.Select(u => (T)__Usual.ToObject(u)).ToArray();

    private static void Run(string priorityType, System.Action<Tender> test)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        void Sql(string sql) => executer.ExecuteNonQuery(sql, new ParamDictionary());
        try
        {
            Sql("INSERT INTO article_room_priority (priority) VALUES ('P-6911') ON CONFLICT DO NOTHING");
            Sql("INSERT INTO article_tender_structure (level_id, parent, no, name, type) VALUES (6911, NULL, '69', 'Furniture', 'T'), (6912, 6911, '1', 'Beds', 'S')");
            Sql("INSERT INTO tender (tender_id, tender_structure_id, project_id, name, tender_no) VALUES (6911, 6911, '6911', 'Beds', '69-1')");
            Sql("INSERT INTO article (article_id, article_func_no, name, tender_id, price) VALUES (6911, '69.11', 'Bed', 6912, 900)");
            Sql("INSERT INTO room_function_structure (id, project_id, no, name) VALUES (6911, '6911', '69', 'Ward')");
            Sql("INSERT INTO room (id, level, room_func_no, name) VALUES (6911, 6911, '69.001', 'Bedroom')");
            Sql("INSERT INTO occurrence (occurrence_id, article_id, room_id, quantity, existing_quantity, priority) VALUES (6911, 6911, 6911, 5, 1, 'P-6911')");
            if (priorityType != "")
                Sql($"INSERT INTO tender_priority (tender_id, priority, type) VALUES (6911, 'P-6911', '{priorityType}')");
            var project = LegacyProject.Open(executer, "6911", LegacyProject.Tester());
            test(new Tender(6911, "Beds", 6911, project, "69-1"));
        }
        finally
        {
            Sql("DELETE FROM tender WHERE tender_id = 6911");
            Sql("DELETE FROM occurrence WHERE occurrence_id = 6911");
            Sql("DELETE FROM room WHERE id = 6911");
            Sql("DELETE FROM room_function_structure WHERE id = 6911");
            Sql("DELETE FROM article WHERE article_id = 6911");
            Sql("DELETE FROM article_tender_structure WHERE level_id IN (6912, 6911)");
            Sql("DELETE FROM tender_priority WHERE tender_id = 6911");
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    [Fact]
    public void Part_of_an_occurrence_moved_to_the_tender_leaves_the_rest_to_choose()
    {
        Run("Q", tender =>
        {
            var article = Assert.Single(Items<TenderOccurrenceForPurchaseAccumulated>(tender.OccurrencesToPurchase));
            var room = Assert.Single(Items<TenderOccurrenceForPurchase>(article.RoomOccurrences));
            Assert.Equal((4, 0), (article.Quantity, room.QuantityOption));

            article.Include = true;
            room.Quantity = 3;
            Assert.True(article.SaveForPurchase());

            var tendered = Assert.Single(Items<TenderOccurrenceAccumulated>(tender.Occurrences));
            Assert.Equal(3, tendered.Quantity);
            var rest = Assert.Single(Items<TenderOccurrenceForPurchaseAccumulated>(tender.OccurrencesToPurchase));
            Assert.Equal(1, rest.Quantity);
        });
    }

    /// <summary>The tender takes a priority as quantity (Q), as option (O) or not at all (none set).</summary>
    [Theory]
    [InlineData("Q", 1, 4, 0)]
    [InlineData("O", 1, 0, 4)]
    [InlineData("", 0, 0, 0)]
    public void The_tenders_type_of_a_priority_decides_how_its_occurrences_are_offered(string type, int rows, int quantity, int option)
    {
        Run(type, tender =>
        {
            var articles = Items<TenderOccurrenceForPurchaseAccumulated>(tender.OccurrencesToPurchase);
            Assert.Equal(rows, articles.Length);
            if (rows > 0)
                Assert.Equal((quantity, option), (articles[0].Quantity, articles[0].QuantityOption));
        });
    }
}
