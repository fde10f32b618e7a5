using Domain.DynGui;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure;
using Torvoza.Galtenix.Classes;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The TDB specification copy (TdbListWindow's copy of a component's specification) picks its
/// fields in TdbDynFieldSelectorDialog over Midafen2ExcelAttributeSelectionWindow: only component
/// fields are offered, and "add all" then OK ends the dialog with them as the selected fields.
/// </summary>
public class TdbSpecificationFieldPickerTests
{
    private sealed class MidafenOnlyProvider : IWindowCacheProvider
    {
        public WindowCache MidafenWindowCache { get; init; }
        public WindowCache RdsWindowCache => null;
        public WindowCache ArticleTypeWindowCache => null;
        public WindowCache ArticleWindowCache => null;
        public WindowCache ArticleInstanceWindowCache => null;
        public WindowCache FunctionProgramWindowCache => null;
        public WindowCache SystemWindowCache => null;
        public WindowCache TenderWindowCache => null;
        public WindowCache ReportWindowCache => null;
    }

    private sealed class OpenSelectorDialog : galteNix.TdbDynFieldSelectorDialog
    {
        public OpenSelectorDialog(Project project) : base(null, project)
        {
        }

        public DynamicGUIElemsTreeSelectionWindow Picker => oFieldDialog;
    }

    private static FieldCache AddField(WindowCache cache, string flagNo, string placement, string fieldNo)
    {
        var flag = cache.CreateFlag();
        flag.FlagNo = flagNo;
        flag.Label = placement;
        flag.Placement = placement;
        var group = flag.CreateGroup();
        group.GroupNo = "1";
        var element = group.CreateGroupElement();
        element.GroupElementNo = "1";
        var field = element.CreateField();
        field.FieldNo = fieldNo;
        field.Label = "Field " + fieldNo;
        field.Type = FieldDataType.Text;
        return field;
    }

    [Fact]
    public void Add_all_selects_the_component_fields_only()
    {
        var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
        var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
        var cache = new WindowCache("Midafen", true);
        var componentField = AddField(cache, "10", "component", "5");
        AddField(cache, "20", "system", "6");
        project.WindowCacheProvider = new MidafenOnlyProvider { MidafenWindowCache = cache };

        var dialog = new OpenSelectorDialog(project);
        dialog.Picker.AddAll();
        dialog.Ok();

        Assert.Equal(1, (int)dialog.Result);
        var selected = dialog.SelectedFields;
        Assert.Equal(1, (int)selected.Length);
        Assert.Same(componentField, __Usual.ToObject(selected[0]));
    }
}
