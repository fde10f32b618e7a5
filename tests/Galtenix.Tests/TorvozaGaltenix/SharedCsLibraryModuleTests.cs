using Domain;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.Preferences;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Configuration;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenix;

/// <summary>
/// SharedCsLibraryModule hands the container the project open now: its preferences (so the
/// database language resolves) and the project itself, refused while none is open.
/// </summary>
[Collection(nameof(ProjectBaseTests))]
public sealed class SharedCsLibraryModuleTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly ISqlTransaction transaction;
    private readonly ProjectBase previous = ProjectBase.CurrentInstance;

    public SharedCsLibraryModuleTests() => transaction = executer.BeginTransaction();

    public void Dispose()
    {
        ProjectBase.CurrentInstance = previous;
        transaction.Rollback();
        executer.Dispose();
    }

    [Fact]
    public void The_database_language_is_the_open_projects_preference_and_without_a_project_none_resolves()
    {
        using var kernel = new StandardKernel(new FrontendInfrastructureModule(), new SharedCsLibraryModule());

        ProjectBase.CurrentInstance = null;
        var refused = Assert.ThrowsAny<Exception>(() => kernel.Get<IProject>());
        Assert.Contains("No current project set", refused.ToString());

        executer.ExecuteNonQuery("DELETE FROM preferences WHERE name = 'language'; INSERT INTO preferences (name, value) VALUES ('language', 'nb-NO')", null!);
        var appData = new BaseAppData(executer, "127.0.0.1", "galtenix_test", new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()));
        ProjectBase.CurrentInstance = new ProjectBase("Builder", "P-1", "Hospital", appData, () => executer);

        Assert.Equal("nb-NO", kernel.Get<IDatabaseLanguage>().GetDefaultCultureInfo().Name);
        Assert.Same(ProjectBase.CurrentInstance, kernel.Get<IProject>());
    }
}
