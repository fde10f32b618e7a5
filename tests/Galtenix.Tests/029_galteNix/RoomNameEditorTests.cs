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

/// <summary>J032: the room name editor lists the room names and the descriptions of the chosen name (RoomNameChanged itself sets the
/// Win32 wait cursor, so the test hands the name to the description pane as it does).</summary>
[Collection("VoQueryLegacyTests")]
public class RoomNameEditorTests
{
    private sealed class EditorProbe : RoomNameEditorViewWindow
    {
        public EditorProbe(Project project) : base(null, project) { }
        public RoomNameRecordName NameRecord(string name) => oNameList.GetNameRecord(name);
        public void ShowDescriptionsOf(RoomNameRecordName name) => oDescList.NameRec = name;
        public __Array Descriptions => oDescList.Items;
    }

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
            var editor = new EditorProbe(project);

            var name = editor.NameRecord("Office 029E");
            Assert.NotNull(name);
            editor.ShowDescriptionsOf(name);

            Assert.Equal(1, editor.Descriptions.Length);
            var description = (RoomNameRecordDesc)__Usual.ToObject(editor.Descriptions[0]);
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
