using Domain.DynGui;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DomainModel;

public sealed class MidafenDataBuilderTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public void Dispose() => executer.Dispose();

    [Fact]
    public void The_technical_data_definition_is_read_from_the_tdb_tables_with_the_flag_placement()
    {
        executer.BeginTransaction();
        executer.ExecuteNonQuery(
            "INSERT INTO tdb_flag (flag_no, name, placement) VALUES ('3', 'Pump', 'component');" +
            "INSERT INTO tdb_group (flag_no, group_no, group_label, pos_column) VALUES ('3', '10', 'Data', 2);" +
            "INSERT INTO tdb_group_element (flag_no, group_no, group_element_no) VALUES ('3', '10', '10');" +
            "INSERT INTO tdb_field (flag_no, group_no, group_element_no, field_no, type, disabled_by) VALUES ('3', '10', '10', '11', 'N', '{10,10,10}');",
            null!);

        var builder = new MidafenDataBuilder(new NpgsqlTestItemBuilderFactory(executer));

        var flag = Assert.Single(builder.LoadFlags());
        Assert.IsType<MidafenDataFlag>(flag);
        Assert.Equal(("3", "Pump", "component"), (flag.FlagNo, flag.Name, flag.Placement));
        Assert.Equal(2, Assert.Single(builder.LoadGroups()).ColumnPosition);
        Assert.Equal("10", Assert.Single(builder.LoadGroupElements()).GroupElementNo);
        var field = Assert.Single(builder.LoadFields());
        Assert.Equal(("11", "N"), (field.FieldNo, field.Type));
        Assert.Equal(new[] { "10", "10", "10" }, field.DisabledBy);
    }
}
