using Domain;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Xunit;

namespace Galtenix.Tests.DomainModel;

public class UserDataPersisterTests
{
    [Fact]
    public void The_signed_in_user_changes_his_password_through_change_pw()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        executer.BeginTransaction();

        Assert.True(new UserDataPersister(executer).ChangePassword("new secret"));

        Assert.NotNull(executer.ExecuteScalar("SELECT rolpassword FROM pg_authid WHERE rolname = current_user", null!));
        Assert.Contains(executer.Statements, s => s == "SELECT change_pw(:pw)");
    }
}
