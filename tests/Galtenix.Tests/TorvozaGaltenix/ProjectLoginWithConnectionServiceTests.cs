using System.Data.Common;
using Desktop.Common.Connection.Infrastructure;
using Frontend.Infrastructure.Data;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Npgsql;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.Services;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenix;

/// <summary>
/// The direct database login: it connects as the user, loads the user's rights, the
/// application data and the projects the user may see, and only then makes the connection the
/// current one. The server is named with the test database's port (host:port), as a setting would.
/// It changes the legacy statics (current connection, kill switch), so it runs in their collection.
/// </summary>
[Collection("VoQueryLegacyTests")]
public sealed class ProjectLoginWithConnectionServiceTests
{
    private sealed class ThrowingHandler : ISqlQueryErrorHandler
    {
        public SqlQueryErrorHandling ErrorHandling => SqlQueryErrorHandling.Throw;

        public bool HandleError(DbException exception) => false;
    }

    private static void Run(NpgsqlTestExecuter executer, string sql) => executer.ExecuteNonQuery(sql, new ParamDictionary());

    [Fact]
    public void A_user_with_rights_gets_the_visible_projects_and_the_current_connection_and_one_without_is_refused()
    {
        var database = new NpgsqlConnectionStringBuilder(TestDatabase.ConnectionString);
        var server = $"{database.Host}:{database.Port}";
        var name = "lg_" + Guid.NewGuid().ToString("N")[..8];
        using var admin = new NpgsqlTestExecuter(TestDatabase.Open());
        Run(admin, $"CREATE ROLE {name} LOGIN SUPERUSER; CREATE ROLE {name}_x LOGIN SUPERUSER");
        Run(admin, $"INSERT INTO users (username, full_name) VALUES ('{name}', 'Kari Nordmann')");
        Run(admin, $"INSERT INTO user_rights (username, first_name, adm_rights, room_rights, equipment_rights, can_see_price, rds_flags) VALUES ('{name}', 'Kari', 5, 3, 2, true, '')");
        Run(admin, $"INSERT INTO project (id, name, constructor) VALUES ('{name}', 'Hospital', 'Helse')");
        var service = new ProjectLoginWithConnectionService(new PluginProjectBuilder(),
            new SqlSchemaVersionValidator(new SqlSchemaVersion(new SqlConnectionExecuter(() => SqlConnection.Current, new ThrowingHandler()))));
        try
        {
            var result = service.Login("galtenix-test", name, new System.Security.SecureString(), server, database.Database);

            Assert.Equal(name, result.User.UserName);
            Assert.Contains(result.Projects, p => p.Number == name && p.Name == "Hospital");
            Assert.NotNull(SqlConnection.Current);
            Assert.True(SqlConnection.Current.Connected);

            var refused = Assert.Throws<InvalidOperationException>(() =>
                service.Login("galtenix-test", name + "_x", new System.Security.SecureString(), server, database.Database));
            Assert.Equal(global::Languages.Language.GetLang("LANG_NOT_ALLOWED_IN_THIS_DB"), refused.Message);
            Assert.Null(SqlConnection.Current);
            Assert.True(SqlKillSwitch.IsEnabled);
        }
        finally
        {
            service.LogOut();
            QueryLegacy.SetKillSwitch(false);
            Run(admin, $"DELETE FROM project WHERE id = '{name}'; DELETE FROM user_rights WHERE username = '{name}'; DELETE FROM users WHERE username = '{name}'");
            Run(admin, $"DROP ROLE {name}; DROP ROLE {name}_x");
        }
    }
}
