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
/// J032: the room name editor, opened by its starter (for a project with level names), lists the room names and, for
/// the name chosen in its list, that name's descriptions; closing it ends the dialog service's wait.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomNameEditorTests
{
    [Fact]
    public void The_editor_lists_the_room_names_and_the_descriptions_of_the_chosen_one()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            executer.ExecuteNonQuery("INSERT INTO room_function_structure_name (project_id, no, name) VALUES (@p, 1, @n)", new ParamDictionary { { "p", "P32" }, { "n", "Building" } });
            executer.ExecuteNonQuery("INSERT INTO room_name (name) VALUES ('Office 029E')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO room_name_description (name, description) VALUES ('Office 029E', 'Small')", new ParamDictionary());
            var project = LegacyProject.Open(executer, "P32", LegacyProject.Tester());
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
            });

            Assert.IsType<RoomNameEditorViewWindow>(Assert.Single(shown));
            Assert.Equal(("Small", "Office 029E"), (description!.Value, description.Name));
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM room_name_description WHERE name = 'Office 029E'; DELETE FROM room_name WHERE name = 'Office 029E'", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM room_function_structure_name WHERE project_id = @p", new ParamDictionary { { "p", "P32" } });
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
