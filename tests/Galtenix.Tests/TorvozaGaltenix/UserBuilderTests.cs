using Domain;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Torvoza.Galtenix.Services;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenix;

/// <summary>The signed-in user as the login loads it: the module rights and responsibility rights the legacy code checks.</summary>
public class UserBuilderTests
{
    private static void Run(NpgsqlTestExecuter executer, string sql) => executer.ExecuteNonQuery(sql, new ParamDictionary());

    [Fact]
    public void The_login_loads_the_users_rights_and_refuses_a_user_without_rights_in_the_database()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var name = "ub_" + Guid.NewGuid().ToString("N")[..8];
        Run(executer, $"INSERT INTO users (username, full_name) VALUES ('{name}', 'Kari Nordmann'), ('{name}_x', 'No Rights')");
        Run(executer, $"INSERT INTO responsibility (code, name) VALUES ('{name}E', 'Electrical'), ('{name}V', 'Ventilation') ON CONFLICT DO NOTHING");
        Run(executer, $"INSERT INTO user_rights (username, first_name, adm_rights, room_rights, equipment_rights, can_see_price, rds_flags) VALUES ('{name}', 'Kari', 5, 3, 2, true, '11, 14')");
        Run(executer, $"INSERT INTO user_responsibility (username, responsibility, rights) VALUES ('{name}', '{name}E', 2), ('{name}', '{name}V', 4)");

        var builder = new UserBuilder(() => new UserDataReader(executer));
        var user = builder.LoadUser(name, new System.Security.SecureString(), executer);

        Assert.Equal("Kari", user.FirstName);
        Assert.False(user.IsAdmin);
        Assert.True(user.IsRDSFlagRestricted);
        Assert.Equal(new[] { "11", "14" }, user.RdsFlags);
        Assert.True(user.Has(Permission.ItemCanSeePrice));
        // Legacy permission groups: 2 rooms (limited), 3 equipment (write), 1 administration (none); 888 is always allowed.
        Assert.True(user.HasPermission(2, 3));
        Assert.False(user.HasPermission(2, 2));
        Assert.True(user.HasPermission(3, 2));
        Assert.False(user.HasPermission(1, 4));
        Assert.True(user.HasPermission(888, 1));
        // Write rights on one responsibility, read only on the other, none on an unknown one.
        Assert.True(user.HasResponsibilityPermission(name + "E", 2));
        Assert.False(user.HasResponsibilityPermission(name + "V", 2));
        Assert.False(user.HasResponsibilityPermission("unknown", 5));
        Assert.Equal(new[] { name + "E" }, user.WritableResponsibilitiesForArticles);
        Assert.Equal("Electrical", user.WritableResponsibilitiesWithNamesForArticles[0].Item2);

        Assert.Null(builder.LoadUser(name + "_x", new System.Security.SecureString(), executer));
    }
}
