using Domain.DynGui;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure;
using Torvoza.Galtenix.Classes;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.ProjectLibrary;

/// <summary>
/// The Excel importers (ExcelUpdaterDialog and its 029 subclasses) offer one import column per
/// data field of the item's dynamic form; a header cell is matched against the column's label.
/// </summary>
public class ExcelImportTests
{
    [Fact]
    public void The_dynamic_form_gives_one_import_column_per_data_field_in_form_order_labelled_for_header_matching()
    {
        var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
        var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);

        var window = new WindowCache("Rooms", true);
        var flag = window.CreateFlag();
        flag.FlagNo = "20";
        flag.Label = "Infrastructure:";
        var group = flag.CreateGroup();
        group.GroupNo = "10";
        group.Label = "Power";
        var element = group.CreateGroupElement();
        element.GroupElementNo = "11";
        var voltage = element.CreateField();
        voltage.FieldNo = "12";
        voltage.Label = "Voltage";
        voltage.Type = FieldDataType.Decimal;
        var button = element.CreateField();
        button.FieldNo = "13";
        button.Label = "Calculate";
        button.IsGui = true;
        var phases = element.CreateField();
        phases.FieldNo = "14";
        phases.Label = "Phases";
        phases.Type = FieldDataType.Integer;

        var attributes = DynamicImportAttributeBuilder.Build(window, null, project);

        Assert.Equal(2, (int)attributes.ALen());
        var first = (DynamicImportAttribute)attributes[0];
        var second = (DynamicImportAttribute)attributes[1];
        Assert.Same(voltage, first.FieldCache);
        Assert.Same(phases, second.FieldCache);
        Assert.Equal("dyn_20_10_11_12", first.AttributeStringId);
        Assert.StartsWith("INFRASTRUCTURE - POWER - VOLTAGE", first.Label);
        Assert.False(first.IncludeInImport);
    }
}
