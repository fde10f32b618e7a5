using System.Data.Common;
using System.Linq;
using Desktop.Common.Connection.Infrastructure;
using Domain.DynGui;
using Galtenix.Tests.Support;
using Infrastructure;
using Infrastructure.Data;
using Frontend.Infrastructure.Data;
using Infrastructure.Helpers;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.DomainModel;

public class DynGuiModelTests
{
    private sealed class Throwing : ISqlQueryErrorHandler
    {
        public SqlQueryErrorHandling ErrorHandling => SqlQueryErrorHandling.Throw;
        public bool HandleError(DbException exception) => false;
    }

    [Fact]
    public void A_stored_form_definition_is_read_into_the_cache_and_the_model_finds_its_field()
    {
        using (var db = TestDatabase.Open())
        using (var cmd = new NpgsqlCommand(
            "DELETE FROM function_program_flag WHERE flag_no = 'Z9';" +
            "INSERT INTO function_program_flag (flag_no, name, flag_position) VALUES ('Z9', 'Areas', 1);" +
            "INSERT INTO function_program_group (flag_no, group_no, group_label, frame) VALUES ('Z9', '1', 'Size', true);" +
            "INSERT INTO function_program_group_element (flag_no, group_no, group_element_no, group_element_label) VALUES ('Z9', '1', '2', 'Net');" +
            "INSERT INTO function_program_field (flag_no, group_no, group_element_no, field_no, type, field_label, data_enum) " +
            "VALUES ('Z9', '1', '2', '3', 'N', 'Area', '{a,b}');", db))
            cmd.ExecuteNonQuery();

        var builder = new NpgsqlConnectionStringBuilder(TestDatabase.ConnectionString);
        using var connection = new SqlConnection();
        Assert.True(connection.Connect(builder, PasswordHelper.ConvertToSecureString(builder.Password ?? string.Empty)));
        var executer = new SqlConnectionExecuter(() => connection, new Throwing());

        var cache = new DynamicCacheBuilder().Build(new WindowCache("FP", true), executer, new FunctionProgramCacheSettings());
        var fieldCache = cache.GetField("Z9", "1", "2", "3");
        Assert.Equal(FieldDataType.Float, fieldCache.Type);
        Assert.False(fieldCache.IsNew);

        var model = new DynGuiModel(cache);
        Assert.Equal("Areas", model.GetFlag("Z9").Name);
        var field = model.GetField("Z9", "1", "2", "3");
        Assert.Equal("Size - Net - Area", field.FieldGroupNameWithoutDataTypeInfo());
        Assert.True(field.GroupElement.Group.IsFramed);
        Assert.Null(model.GetField("Z9", "1", "2", "4"));

        using (var db = TestDatabase.Open())
        using (var cmd = new NpgsqlCommand("DELETE FROM function_program_flag WHERE flag_no = 'Z9'", db))
            cmd.ExecuteNonQuery();
    }
}
