using Domain.DynGui;
using Infrastructure;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.ProjectLibrary;

/// <summary>
/// The dynamic-field search (DynSearchViewWindow): a field picked in the tree of the split window
/// becomes a search row, and Search closes the dialog with the query built from the rows.
/// </summary>
public class DynamicSearchTests
{
    [Fact]
    public void A_field_picked_in_the_tree_becomes_a_row_and_Search_ends_the_dialog_with_its_condition()
    {
        var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
        var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);

        var cache = new WindowCache("Rooms", true);
        var flag = cache.CreateFlag();
        flag.FlagNo = "20";
        flag.Label = "Infrastructure";
        var group = flag.CreateGroup();
        group.GroupNo = "10";
        group.Label = "Power";
        var element = group.CreateGroupElement();
        element.GroupElementNo = "11";
        var colour = element.CreateField();
        colour.FieldNo = "12";
        colour.Label = "Colour";
        colour.Type = FieldDataType.Text;

        var dialog = new DynSearchViewWindow(null, project);
        var split = dialog.oSplitWin;
        var tree = new FieldTreeWindow(split, project, new Point(0, 0), new Dimension(400, 400), cache);
        tree.BuildTreeView();
        split.BuildSplitWin(tree, "RoomReport");

        var item = tree.TreeView.GetItemAttributes(new __Symbol("20101112"));
        tree.TreeView.SelectItem(item);

        var search = split.oSearchWindow;
        Assert.Equal(1u, search.NumberOfSelectionRows);
        var edits = search.GetAllChildren().Select(u => __Usual.ToObject(u)).OfType<SingleLineEdit>().ToList();
        Assert.Equal("Colour", edits[0].TextValue.ToString().Trim());
        edits.Last().TextValue = "red";
        ((PushButton)search.GetControl("Search")).Click();

        Assert.Equal(1, (int)dialog.Result);
        var result = dialog.SearchBuilderResult;
        Assert.Equal("((flag_no='20' AND group_no='10' AND group_element_no='11' AND field_no='12' AND text_data ILIKE '%red%'))", result.WherePartAsText);
    }
}
