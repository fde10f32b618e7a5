using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.ProjectLibrary;

/// <summary>
/// Logging saves to a change list (ChangeListManager): the chooser lists the project's change
/// lists by name and OK hands back the chosen one carrying the note typed under it.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class ChangeListTests
{
    [Fact]
    public void The_chooser_lists_the_change_lists_by_name_and_OK_gives_the_chosen_one_with_the_note()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            project.ChangeListManager = new ChangeListManager(project);
            executer.ExecuteNonQuery("DELETE FROM change_list", new ParamDictionary());
            foreach (var name in new[] { "Walls moved", "Doors renumbered" })
            {
                var list = new Changelist(0, project);
                list.Name = name;
                Assert.True(list.Save());
            }

            var dialog = new ChooseChangeListDialog(new __Usual((object)null), new __Usual(project));

            var combo = dialog.GetAllChildren().Select(u => __Usual.ToObject(u)).OfType<ComboBox>().Single();
            Assert.Equal(new[] { "Doors renumbered", "Walls moved" }, Enumerable.Range(1, combo.ItemCount).Select(i => combo.GetItem(i)));
            Assert.Equal("Doors renumbered", dialog.SelectedChangeList.Name);

            dialog.GetAllChildren().Select(u => __Usual.ToObject(u)).OfType<MultiLineEdit>().Single().TextValue = "after the site meeting";
            ((PushButton)dialog.GetControl("Ok")).Click();

            Assert.Equal(1, (int)dialog.Result);
            Assert.Equal("Doors renumbered", dialog.SelectedChangeList.Name);
            Assert.Equal("after the site meeting", dialog.SelectedChangeList.LogNote);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM change_list", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
