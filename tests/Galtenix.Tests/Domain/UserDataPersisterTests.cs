using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Torvoza.Galtenix.Services;
using Xunit;

namespace Galtenix.Tests.DomainModel;

public class UserDataPersisterTests
{
    /// <summary>The user the login loads changes his password through the database's change_pw.</summary>
    [Fact]
    public void The_signed_in_user_changes_his_password_through_change_pw()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        executer.BeginTransaction();
        var name = "udp_" + Guid.NewGuid().ToString("N")[..8];
        executer.ExecuteNonQuery($"INSERT INTO users (username, full_name) VALUES ('{name}', 'Kari Nordmann')", null!);
        executer.ExecuteNonQuery($"INSERT INTO user_rights (username, first_name) VALUES ('{name}', 'Kari')", null!);
        var user = new UserBuilder(() => new UserDataReader(executer)).LoadUser(name, new System.Security.SecureString(), executer);

        Assert.True(user.ChangePassword("new secret"));

        Assert.NotNull(executer.ExecuteScalar("SELECT rolpassword FROM pg_authid WHERE rolname = current_user", null!));
        Assert.Contains(executer.Statements, s => s == "SELECT change_pw(:pw)");
    }
}
