using Desktop.Common.Events;
using Desktop.Rooms.RoomDialog;
using Domain.Services.DynGUI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.DesktopRooms;

/// <summary>
/// The room dialog's view model shows a room's equipment list of each kind on that list's
/// tab, and gives its general tab's DynGuiControl the room's id and the room's data-sheet manager
/// (030 RFPFieldDataManager, as the container binds IRoomRdsFieldDataManager), which loads the room's
/// data-sheet values.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomDialogTests
{
    [Fact]
    public void The_room_dialog_shows_the_rooms_equipment_list_and_its_data_sheet()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        int listType = 0, level = 0, article = 0;
        try
        {
            foreach (var sql in new[] {
                "INSERT INTO rfp_flag (flag_no) VALUES ('T26') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_group (flag_no, group_no) VALUES ('T26', '1') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_group_element (flag_no, group_no, group_element_no) VALUES ('T26', '1', '1') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_field (flag_no, group_no, group_element_no, field_no, type) VALUES ('T26', '1', '1', '1', 'C') ON CONFLICT DO NOTHING" })
                executer.ExecuteNonQuery(sql, new ParamDictionary());
            listType = (int)executer.ExecuteScalar("INSERT INTO equipment_list_type (name) VALUES ('Lab-26') RETURNING id", new ParamDictionary());
            level = (int)executer.ExecuteScalar("INSERT INTO room_function_structure (project_id, no, name) VALUES ('26', '1', 'Ground floor') RETURNING id", new ParamDictionary());
            var room = (int)executer.ExecuteScalar("INSERT INTO room (level, room_func_no, name, rfp_type) VALUES (@level, '1.01', 'Lab', 1) RETURNING id", new ParamDictionary { { "level", level } });
            article = (int)executer.ExecuteScalar("INSERT INTO article (no, name) VALUES ('A-26', 'Fume hood') RETURNING article_id", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO occurrence (occurrence_no, article_id, room_id, equipment_list_type_id, quantity) VALUES ('E-26', @article, @room, @listType, 3)",
                new ParamDictionary { { "article", article }, { "room", room }, { "listType", listType } });
            executer.ExecuteNonQuery("INSERT INTO rfp_data_room (room, flag_no, group_no, group_element_no, field_no, text_data) VALUES (@room, 'T26', '1', '1', '1', 'north')", new ParamDictionary { { "room", room } });
            var user = LegacyProject.Tester();
            var project = LegacyProject.Open(executer, "26", user);
            // The client's layout provider (bound to IWindowCacheProvider at the start).
            project.WindowCacheProvider = new Desktop.Common.DynGui.DesktopWindowCacheManager(null, user);
            var items = new NpgsqlTestItemBuilderFactory(executer);
            var dialog = new RoomDialogViewModel(items, new NoWindowCaches(), new RFPFieldDataManager(project));

            dialog.Load(items.Get<Domain.Room>().GetItem(room));

            var list = (RoomEquipmentListTabViewModel)Assert.Single(dialog.Tabs, t => t is IEquipmentListTab l && l.EquipmentListId == listType);
            // The list's columns: number, the article's name, quantity.
            Assert.Equal(("E-26", "Fume hood", 3m), (Assert.Single(list.Occurrences).ClassificationNumber, list.Occurrences[0].Article.Name, list.Occurrences[0].Quantity));
            var general = Assert.IsType<RoomGeneralInformationTabViewModel>(dialog.Tabs[0]);
            Assert.Equal(RoomDialogTabType.GeneralInformation, general.TabType);
            var dataSheet = Assert.Single(general.FieldDataManagers);
            dataSheet.LoadById(Assert.Single(general.VOItems));
            Assert.Equal("north", Assert.Single(dataSheet.GetAsArray("T26")).ValueAsObject);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM occurrence WHERE equipment_list_type_id = @id", new ParamDictionary { { "id", listType } });
            executer.ExecuteNonQuery("DELETE FROM article WHERE article_id = @id", new ParamDictionary { { "id", article } });
            executer.ExecuteNonQuery("DELETE FROM room WHERE level = @id", new ParamDictionary { { "id", level } });
            executer.ExecuteNonQuery("DELETE FROM room_function_structure WHERE id = @id", new ParamDictionary { { "id", level } });
            executer.ExecuteNonQuery("DELETE FROM equipment_list_type WHERE id = @id", new ParamDictionary { { "id", listType } });
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
