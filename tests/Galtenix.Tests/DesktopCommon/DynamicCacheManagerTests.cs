using Desktop.Common.Connection.Infrastructure;
using Desktop.Common.DynGui.Manager;
using Domain.DynGui;
using Frontend.Infrastructure.Data;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.Helpers;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class DynamicCacheManagerTests
{
    private sealed class Handler : ISqlQueryErrorHandler
    {
        public SqlQueryErrorHandling ErrorHandling => SqlQueryErrorHandling.Throw;
        public bool HandleError(System.Data.Common.DbException exception) => false;
    }

    [Fact]
    public void A_report_form_designed_in_the_editor_is_saved_to_its_tables_and_read_back()
    {
        var builder = new NpgsqlConnectionStringBuilder(TestDatabase.ConnectionString);
        using var connection = new SqlConnection();
        Assert.True(connection.Connect(builder, PasswordHelper.ConvertToSecureString(builder.Password ?? string.Empty)));
        var executer = new SqlExecuter(() => new SqlConnectionExecuter(() => connection, new Handler()), () => null!);
        var manager = new ReportCacheManager(null!);

        var window = manager.Build(executer);
        var flag = window.CreateFlag();
        flag.Name = "Cover";
        var group = flag.CreateGroup();
        group.Label = "Title page";
        group.IsFramed = true;

        try
        {
            Assert.True(manager.Save(window, executer));
            Assert.False(string.IsNullOrEmpty(flag.FlagNo));

            var read = manager.Build(executer);
            var savedFlag = read.GetFlag(flag.FlagNo);
            Assert.Equal("Cover", savedFlag.Name);
            var savedGroup = Assert.Single(savedFlag.Groups);
            Assert.Equal("Title page", savedGroup.Label);
            Assert.True(savedGroup.IsFramed);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM report_flag WHERE name = 'Cover'", new ParamDictionary());
        }
    }
}
