using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>J032: the room name editor lists the room names and, for the name chosen in its list, that name's descriptions.</summary>
[Collection("VoQueryLegacyTests")]
public class RoomNameEditorTests
{
    [Fact]
    public void The_editor_lists_the_room_names_and_the_descriptions_of_the_chosen_one()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery("INSERT INTO room_name (name) VALUES ('Office 029E')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO room_name_description (name, description) VALUES ('Office 029E', 'Small')", new ParamDictionary());
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            var editor = new RoomNameEditorViewWindow(IntPtr.Zero, project); // as its starter's BuildWindow makes it
            var names = (RoomNameListEditorWindowName)editor.GetPaneClient(1);
            var descriptions = (RoomNameListEditorWindowDesc)editor.GetPaneClient(2);

            // The name chosen in the list goes to the editor (RoomNameChanged), which shows its descriptions.
            var row = Enumerable.Range(1, names.ListView.ItemCount).Single(n => names.ListView.GetItemAttributes(n).GetText(new __Symbol("Value")).Trim() == "Office 029E");
            Assert.True((bool)names.ListView.SelectItem(row));

            var description = (RoomNameRecordDesc)__Usual.ToObject(Assert.Single(descriptions.Items));
            Assert.Equal("Small", description.Value);
            Assert.Equal("Office 029E", description.Name);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM room_name_description WHERE name = 'Office 029E'", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM room_name WHERE name = 'Office 029E'", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
