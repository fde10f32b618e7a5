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
/// The template equipment Excel update (029 StandardRoomEquipmentExcelImportDialog.FindOccurrence) matches
/// rows against a template's occurrences as StandardRoom reads them through article_occurence: each of the
/// template's articles on its list, its sub-articles read-only under it, and none for another list.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomTemplateEquipmentTests
{
    [Fact]
    public void A_templates_occurrences_give_its_articles_with_their_sub_articles_by_list()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        int template = 0, furniture = 0, other = 0, parent = 0, sub = 0;
        try
        {
            furniture = (int)executer.ExecuteScalar("INSERT INTO equipment_list_type (name) VALUES ('Furniture-36') RETURNING id", new ParamDictionary());
            other = (int)executer.ExecuteScalar("INSERT INTO equipment_list_type (name) VALUES ('Medical-36') RETURNING id", new ParamDictionary());
            parent = (int)executer.ExecuteScalar("INSERT INTO article (no, name, article_func_no, price) VALUES ('36.1', 'Bed', '36.1', 10) RETURNING article_id", new ParamDictionary());
            sub = (int)executer.ExecuteScalar("INSERT INTO article (no, name, article_func_no, price) VALUES ('36.2', 'Mattress', '36.2', 2) RETURNING article_id", new ParamDictionary());
            executer.ExecuteNonQuery($"INSERT INTO article_sub_article VALUES ({parent}, {sub}, 2, true)", new ParamDictionary());
            template = (int)executer.ExecuteScalar("INSERT INTO standard_room (id, room_func_no, name, template_type) VALUES (nextval('room_id_seq'), 'E-36', 'Ward', 'E') RETURNING id", new ParamDictionary());
            var quantityId = (int)executer.ExecuteScalar($"INSERT INTO standard_room_occurrence (standard_room_id, article_id, quantity, equipment_list_type_id, priority) VALUES ({template}, {parent}, 3, {furniture}, '1') RETURNING id", new ParamDictionary());
            var user = LegacyProject.Tester();
            var project = LegacyProject.Open(executer, "36", user);
            var room = new StandardRoom(template, project);

            var occurrences = room.Occurrences.Select(u => (StandardRoomArticleOccurrence)XSharp.__Usual.ToObject(u)).ToList();

            Assert.Equal(new[] { (parent, 3, false), (sub, 6, true) }, occurrences.Select(o => (o.Article.ID, o.Quantity, o.SubArticle)));
            Assert.All(occurrences, o => Assert.Equal((quantityId, furniture), (o.ID, o.ListType.Id)));
            Assert.False(occurrences[1].Editable);
            Assert.Empty(room.GetArticleOccurrences(true, null, project.RoomPreferencesManager.EquipmentListTypeByID(other)));

            // The update writes matched rows back and adds new ones through the same view (ids from the shared sequence).
            occurrences[0].Quantity = 5;
            var added = new StandardRoomArticleOccurrence(occurrences[1].Article, room, occurrences[0].ListType, project) { IsNew = true, Editable = true, Priority = "1", Quantity = 4 };
            Assert.True(occurrences[0].Save() && added.Save());
            Assert.Equal(new[] { (parent, 5), (sub, 10), (sub, 4) }, room.GetArticleOccurrences(true, null, occurrences[0].ListType)
                .Select(u => (ArticleOccurrence)XSharp.__Usual.ToObject(u)).Select(o => (o.Article.ID, o.Quantity)).OrderBy(o => o.Item1 != parent));
        }
        finally
        {
            executer.ExecuteNonQuery($"DELETE FROM standard_room WHERE id = {template}", new ParamDictionary());
            executer.ExecuteNonQuery($"DELETE FROM article WHERE article_id IN ({parent}, {sub})", new ParamDictionary());
            executer.ExecuteNonQuery($"DELETE FROM equipment_list_type WHERE id IN ({furniture}, {other})", new ParamDictionary());
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    [Fact]
    public void A_changed_list_type_of_an_equipment_template_is_saved_and_read_back()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        int template = 0, furniture = 0, medical = 0;
        try
        {
            furniture = (int)executer.ExecuteScalar("INSERT INTO equipment_list_type (name) VALUES ('Furniture-42') RETURNING id", new ParamDictionary());
            medical = (int)executer.ExecuteScalar("INSERT INTO equipment_list_type (name) VALUES ('Medical-42') RETURNING id", new ParamDictionary());
            template = (int)executer.ExecuteScalar($"INSERT INTO standard_room (id, room_func_no, name, template_type, equipment_list_type_id) VALUES (nextval('room_id_seq'), 'E-42', 'Ward', 'E', {furniture}) RETURNING id", new ParamDictionary());
            var user = LegacyProject.Tester();
            var project = LegacyProject.Open(executer, "42", user);
            var room = new StandardRoom(template, project);

            user.RoomRights = Domain.PermissionLevel.FullAccess;
            room.EquipmentListTypeId = medical;

            Assert.True(room.Save());
            Assert.Equal(medical, new StandardRoom(template, project).EquipmentListTypeId);
        }
        finally
        {
            executer.ExecuteNonQuery($"DELETE FROM standard_room WHERE id = {template}", new ParamDictionary());
            executer.ExecuteNonQuery($"DELETE FROM equipment_list_type WHERE id IN ({furniture}, {medical})", new ParamDictionary());
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    // A room's row read from its purchase occurrences takes the furthest stage reached; one never ordered
    // (no orders, no consignments) is not delivered but stays at its tender or planned stage.
    [Theory]
    [InlineData("2", 2)]
    [InlineData("NULL", 1)]
    public void A_room_occurrence_never_ordered_keeps_its_tender_or_planned_status(string tenderQuantity, int status)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var project = LegacyProject.Open(executer, "36", LegacyProject.Tester());
            var occurrence = new RoomArticleOccurrence(null, null, null, project);

            occurrence.Load(new SQLQuery("SELECT NULL AS responsibility, 'article_room_quantity' AS table_name, 0 AS equipment_type_code, 0 AS planned_no_subarticle, " +
                "0 AS original_article_id, NULL AS offered_article_id, NULL AS article_id, 1 AS ps_id, 0 AS parent_occurrence_id, 1 AS quantity_id, '1' AS planned_priority, " +
                "false AS in_procurement, '' AS planned_comment, 2 AS gross_quantity, 0 AS existing_quantity, 2 AS net_quantity, '' AS owner, 0 AS sub_article_parent_id, " +
                "0 AS equipment_list_category_id, '' AS occ_classification_number, false AS tender_lock, 0 AS real_existing_quantity, 0 AS order_count, 0 AS consignation_count, " +
                $"NULL AS received_quantity, NULL AS addition_order_quantity, NULL AS ordered_quantity, NULL AS agreement_quantity, {tenderQuantity} AS tender_quantity, 0 AS tender_quantity_option"));

            Assert.Equal(status, occurrence.StatusIndex);
        }
        finally
        {
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
