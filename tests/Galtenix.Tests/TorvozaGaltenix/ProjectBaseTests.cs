using Domain;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.Exceptions;
using Torvoza.Galtenix.Classes;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenix;

// A project makes a new ItemsCache, which empties the shared items cache: not beside other tests.
[CollectionDefinition(nameof(ProjectBaseTests), DisableParallelization = true)]
public sealed class ProjectBaseCollection;

[Collection(nameof(ProjectBaseTests))]
public sealed class ProjectBaseTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly ISqlTransaction transaction;

    public ProjectBaseTests() => transaction = executer.BeginTransaction();

    public void Dispose()
    {
        transaction.Rollback();
        executer.Dispose();
    }

    private ProjectBase OpenProject()
    {
        var appData = new BaseAppData(executer, "127.0.0.1", "galtenix_test", new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()));
        return new ProjectBase("Builder", "P-1", "Hospital", appData, () => executer);
    }

    [Fact]
    public void The_default_priority_is_the_database_preference_else_the_lowest_priority_and_without_any_the_project_refuses()
    {
        executer.ExecuteNonQuery("DELETE FROM preferences WHERE name = 'default-priority'; DELETE FROM article_room_priority", null!);
        Assert.Throws<GaltenixException>(() => OpenProject().GetDefaultPriority());

        executer.ExecuteNonQuery("INSERT INTO article_room_priority (priority, description) VALUES ('2 ', 'Later'), ('1 ', 'First')", null!);
        Assert.Equal("1", OpenProject().GetDefaultPriority());

        executer.ExecuteNonQuery("INSERT INTO preferences (name, value) VALUES ('default-priority', '2')", null!);
        Assert.Equal("2", OpenProject().GetDefaultPriority());
    }

    /// <summary>
    /// A database preference is written once (inserted, then updated) and read by every project opened
    /// after it; a preference without a value gives its default value.
    /// </summary>
    [Fact]
    public void A_database_preference_is_inserted_then_updated_and_a_preference_without_value_gives_its_default()
    {
        executer.ExecuteNonQuery("DELETE FROM preferences WHERE name IN ('test-140', 'test-140-default');" +
            "INSERT INTO preferences (name, value, default_value) VALUES ('test-140-default', NULL, 'm2')", null!);
        var appData = OpenProject().AppData;

        appData.SetDatabasePreferenceValue("test-140", "a");
        appData.SetDatabasePreferenceValue("test-140", "b");

        var reopened = OpenProject().AppData;
        Assert.Equal("b", reopened.GetDatabasePreference("test-140", "none"));
        Assert.Equal("m2", reopened.GetDatabasePreference("test-140-default", "none"));
        Assert.Equal("none", reopened.GetDatabasePreference("test-140-missing", "none"));
    }
}
