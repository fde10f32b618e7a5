using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using Xunit;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The room name editor, opened by its starter (for a project with level names), lists the room names and, for
/// the name chosen in its list, that name's descriptions and rooms; a room chosen there and renamed from its list's menu
/// is saved and the editor goes on with the new name chosen; closing it ends the dialog service's wait.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomNameEditorTests
{
    [Fact]
    public void The_editor_lists_the_room_names_and_the_descriptions_of_the_chosen_one_and_renames_its_room()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            executer.ExecuteNonQuery("INSERT INTO room_function_structure_name (project_id, no, name) VALUES (@p, 1, @n)", new ParamDictionary { { "p", "P32" }, { "n", "Building" } });
            executer.ExecuteNonQuery("INSERT INTO room_name (name) VALUES ('Office 029E'), ('Meeting 029E')", new ParamDictionary());
            var level = executer.ExecuteScalar("INSERT INTO room_function_structure (project_id, no, name) VALUES (@p, '1', 'Ground floor') RETURNING id", new ParamDictionary { { "p", "P32" } });
            var room = executer.ExecuteScalar("INSERT INTO room (level, room_func_no, name, description) VALUES (@l, '1.01', 'Office 029E', 'Small') RETURNING id", new ParamDictionary { { "l", level } });
            executer.ExecuteNonQuery("INSERT INTO room_name_description (name, description) VALUES ('Office 029E', 'Small')", new ParamDictionary());
            var user = LegacyProject.Tester();
            var project = LegacyProject.Open(executer, "P32", user);
            user.RoomRights = Domain.PermissionLevel.Write;
            RoomNameRecordDesc? description = null;

            var shown = LegacyDialog.Open(() => new RoomNameEditorViewWindowStarter().Start(project), dialog =>
            {
                var editor = (RoomNameEditorViewWindow)dialog;
                var names = (RoomNameListEditorWindowName)editor.GetPaneClient(1);
                var descriptions = (RoomNameListEditorWindowDesc)editor.GetPaneClient(2);
                // The name chosen in the list goes to the editor (RoomNameChanged), which shows its descriptions.
                var row = Enumerable.Range(1, names.ListView.ItemCount).Single(n => names.ListView.GetItemAttributes(n).GetText(new __Symbol("Value")).Trim() == "Office 029E");
                Assert.True((bool)names.ListView.SelectItem(row));
                description = (RoomNameRecordDesc)__Usual.ToObject(Assert.Single(descriptions.Items));

                // The name's room chosen and renamed through its list's menu (SelectRoomNameDialog) is saved, and
                // the editor chooses the new name in its list (SelectDbRecord), which shows the room under it.
                var rooms = (RoomNameOccurrenceListWindow)editor.GetPaneClient(3);
                Assert.True((bool)rooms.ListView.SelectItem(Assert.Single(Enumerable.Range(1, rooms.ListView.ItemCount))));
                VO.DialogWindow.Answer = renamer =>
                {
                    ((VO.Window)renamer).GetAllChildren().Select(u => __Usual.ToObject(u)).OfType<VO.ComboBox>().First().CurrentText = "Meeting 029E";
                    ((SelectRoomNameDialog)renamer).OKButton();
                };
                var menu = ((ContextMenu)rooms.ListView.ContextMenu).Menu;
                rooms.MenuCommand(new __Usual(new VO.MenuCommandEvent(menu, menu.GetItemID("EDITROOMNAMES"), rooms)));
                Assert.Equal("Meeting 029E", executer.ExecuteScalar("SELECT name FROM room WHERE id = @r", new ParamDictionary { { "r", room } }));
                Assert.Equal("Meeting 029E", ((RoomNameRecordName)names.GetSelectedDBRecord()).Value);
                Assert.Equal("Meeting 029E", rooms.ListView.GetItemAttributes(Assert.Single(Enumerable.Range(1, rooms.ListView.ItemCount))).GetText(new __Symbol("Name")).Trim());
            });

            Assert.IsType<RoomNameEditorViewWindow>(Assert.Single(shown));
            Assert.Equal(("Small", "Office 029E"), (description!.Value, description.Name));
        }
        finally
        {
            VO.DialogWindow.Answer = null;
            executer.ExecuteNonQuery("DELETE FROM room_name_description WHERE name IN ('Office 029E', 'Meeting 029E'); DELETE FROM room_name WHERE name IN ('Office 029E', 'Meeting 029E')", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM room WHERE level IN (SELECT id FROM room_function_structure WHERE project_id = @p); DELETE FROM room_function_structure WHERE project_id = @p", new ParamDictionary { { "p", "P32" } });
            executer.ExecuteNonQuery("DELETE FROM room_function_structure_name WHERE project_id = @p", new ParamDictionary { { "p", "P32" } });
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
