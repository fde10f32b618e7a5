using Domain;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Torvoza.Galtenix.Services;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenix;

[Collection(nameof(ProjectBaseTests))]
public sealed class PluginProjectBuilderTests
{
    [Fact]
    public void The_login_offers_the_visible_projects_by_id_each_with_its_number_name_and_builder()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var transaction = executer.BeginTransaction();
        try
        {
            executer.ExecuteNonQuery("INSERT INTO project (id, name, constructor) VALUES ('pb-2', 'School', 'Kommune'), ('pb-1', 'Hospital', 'Helse')", null!);
            var builder = new PluginProjectBuilder();
            var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());

            var projects = builder.GetSelectedProjects(builder.GetAppData(executer, "127.0.0.1", "galtenix_test", user), user, executer)
                .Where(p => p.Number.StartsWith("pb-")).ToList();

            Assert.Equal(new[] { "pb-1 Hospital Helse", "pb-2 School Kommune" }, projects.Select(p => $"{p.Number} {p.Name} {p.Constructor}"));
            Assert.All(projects, p => Assert.Equal("anna", p.AppData.User.UserName));
        }
        finally
        {
            transaction.Rollback();
        }
    }
}
