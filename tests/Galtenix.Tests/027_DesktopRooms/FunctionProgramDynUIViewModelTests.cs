using Desktop.Rooms.FunctionProgram;
using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Xunit;

namespace Galtenix.Tests.DesktopRooms;

/// <summary>
/// J027: the function-programme form of a project stores a field value in function_program_data_project
/// and reads it back when the project is loaded again.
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
    public void A_project_keeps_the_value_of_its_function_programme_field()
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
        var project = new ProjectEntity { Id = "P-7" };

        var form = new FunctionProgramDynUIViewModel(factory, new DynGuiModel(window));
        form.LoadProject(project);
        form.FieldDataManager.CreateField(field).ValueAsObject = "Offices";
        Assert.True(form.FieldDataManager.Save());

        var again = new FunctionProgramDynUIViewModel(factory, new DynGuiModel(window));
        again.LoadProject(project);
        Assert.Equal("Offices", again.FieldDataManager.GetField(field).ValueAsObject);
    }
}
