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

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The RFP report search (RfpReportSearchViewWindow, J C10): its tree holds the project's room
/// data-sheet fields; a field picked there becomes a search row, and Search ends the dialog with
/// the where part built from it.
/// </summary>
public class RfpReportSearchTests
{
    private sealed class RdsOnlyProvider : IWindowCacheProvider
    {
        public WindowCache RdsWindowCache { get; init; }
        public WindowCache ArticleTypeWindowCache => null;
        public WindowCache ArticleWindowCache => null;
        public WindowCache ArticleInstanceWindowCache => null;
        public WindowCache FunctionProgramWindowCache => null;
        public WindowCache SystemWindowCache => null;
        public WindowCache TenderWindowCache => null;
        public WindowCache ReportWindowCache => null;
        public WindowCache MidafenWindowCache => null;
    }

    [Fact]
    public void An_RFP_field_picked_in_the_tree_gives_the_where_part_of_the_search()
    {
        var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
        var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);

        var cache = new WindowCache("Rds", true);
        var flag = cache.CreateFlag();
        flag.FlagNo = "30";
        flag.Label = "Surfaces";
        var group = flag.CreateGroup();
        group.GroupNo = "10";
        group.Label = "Floor";
        var element = group.CreateGroupElement();
        element.GroupElementNo = "11";
        var finish = element.CreateField();
        finish.FieldNo = "12";
        finish.Label = "Finish";
        finish.Type = FieldDataType.Text;
        project.WindowCacheProvider = new RdsOnlyProvider { RdsWindowCache = cache };

        var dialog = new RfpReportSearchViewWindow(null, project);
        var split = dialog.oSplitWin;
        var tree = split.oFieldTreeWindow;
        Assert.IsType<RFPFieldTreeWindow>(tree);

        var item = tree.TreeView.GetItemAttributes(new __Symbol("30101112"));
        tree.TreeView.SelectItem(item);

        var search = split.oSearchWindow;
        var edits = search.GetAllChildren().Select(u => __Usual.ToObject(u)).OfType<SingleLineEdit>().ToList();
        edits.Last().TextValue = "oak";
        ((PushButton)search.GetControl("Search")).Click();

        Assert.Equal(1, (int)dialog.Result);
        Assert.Equal("((flag_no='30' AND group_no='10' AND group_element_no='11' AND field_no='12' AND text_data ILIKE '%oak%'))", dialog.SearchBuilderResult.WherePartAsText);
    }
}
