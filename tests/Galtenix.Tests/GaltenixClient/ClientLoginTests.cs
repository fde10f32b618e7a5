using Domain;
using Galtenix.Client;
using Galtenix.Client.Configuration;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Services;
using Xunit;

namespace Galtenix.Tests.GaltenixClient;

[Collection(nameof(Galtenix.Tests.TorvozaGaltenix.ProjectBaseTests))]
public sealed class ClientLoginTests
{
    [Fact]
    public void The_client_login_offers_the_legacy_projects_over_the_client_application_data()
    {
        using var kernel = new StandardKernel();
        kernel.Load(new ClientModule(), new Frontend.Infrastructure.DI.FrontendInfrastructureModule());
        Assert.IsType<ProjectLoginService>(kernel.Get<IProjectLoginService>());
        var builder = kernel.Get<IProjectBuilder>();

        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var transaction = executer.BeginTransaction();
        try
        {
            executer.ExecuteNonQuery("INSERT INTO project (id, name, constructor) VALUES ('cl-1', 'Hospital', 'Helse')", null!);
            var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var appData = builder.GetAppData(executer, "127.0.0.1", "galtenix_test", user);

            var project = Assert.Single(builder.GetSelectedProjects(appData, user, executer), p => p.Number == "cl-1");

            // The legacy layer's managers and menu actions hang on these two.
            Assert.IsType<Project>(project);
            Assert.IsType<AppData>(project.AppData);
            Assert.Equal("Hospital", project.Name);
        }
        finally
        {
            transaction.Rollback();
        }
    }
}
