using Desktop.Rooms.FunctionProgram;
using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Xunit;

namespace Galtenix.Tests.DesktopRooms;

/// <summary>
/// The Function Programme pane (FunctionProgramViewModel) loads the project selected in its
/// scope into the chosen group's form, the form its DynGuiControl draws; a value saved through the
/// form's field data manager (function_program_data_project) is read again, and another project
/// shows its own values.
/// </summary>
public sealed class FunctionProgramDynUIViewModelTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    // The manager's save opens its own transaction, so the test's rows are deleted instead of rolled back.
    public FunctionProgramDynUIViewModelTests() => DeleteRows();

    public void Dispose()
    {
        DeleteRows();
        executer.Dispose();
    }

    private void DeleteRows() => executer.ExecuteScalar("DELETE FROM function_program_data_project WHERE project_no = 'P-7'", null);

    [Fact]
    public void Choosing_a_group_shows_the_selected_projects_function_programme_values()
    {
        var window = new WindowCache("FunctionProgram", true);
        var flag = window.CreateFlag();
        flag.FlagNo = "10";
        var group = flag.CreateGroup();
        group.GroupNo = "1";
        var element = group.CreateGroupElement();
        element.GroupElementNo = "1";
        var field = element.CreateField();
        field.FieldNo = "2";
        field.Type = FieldDataType.Text;
        var factory = new FieldDataManagerFactory(
            new NpgsqlTestItemBuilderFactory(executer).Get<FunctionProgramDataProject>(),
            new DbItemPersisterBase<FunctionProgramDataProject>(DbItemMapperManager.GetInstance<FunctionProgramDataProject>(), executer),
            executer);
        var scope = new Mediator("FunctionProgram");
        var pane = new FunctionProgramViewModel(scope, factory, null!, new DynGuiModelProvider(new NoWindowCaches { FunctionProgramWindowCache = window }));
        scope.For<ProjectEntity>().Selection.Set(new ProjectEntity { Id = "P-7" });

        pane.SelectedGroup = Assert.Single(pane.Groups);
        var form = pane.DynUiVm;
        Assert.Same(group, form.WindowCache.Flags.Single().Groups.Single());
        Assert.Same(form.FieldDataManager, Assert.Single(form.FieldDataManagers));
        form.FieldDataManager.CreateField(field).ValueAsObject = "Offices";
        Assert.True(form.FieldDataManager.Save());

        pane.SelectedGroup = null;
        pane.SelectedGroup = pane.Groups.Single();
        Assert.Equal("Offices", pane.DynUiVm.FieldDataManager.GetField(field).ValueAsObject);

        scope.For<ProjectEntity>().Selection.Set(new ProjectEntity { Id = "P-8" });
        Assert.Null(pane.DynUiVm.FieldDataManager.GetField(field));
    }
}
