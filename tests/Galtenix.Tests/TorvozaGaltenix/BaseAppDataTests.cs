using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.DesktopCommon;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Torvoza.Galtenix.Classes;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenix;

// Shares the global messenger's cache-clear events with the window cache tests.
[Collection(nameof(DesktopWindowCacheManagerTests))]
public sealed class BaseAppDataTests
{
    /// <summary>
    /// A cache clear of the database alone reads the database preferences again, so a value
    /// written since the application data was made is seen.
    /// </summary>
    [Fact]
    public void A_database_cache_clear_reads_the_database_preferences_again()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        using var transaction = executer.BeginTransaction();
        executer.ExecuteNonQuery("DELETE FROM preferences WHERE name = 'test-73'", null!);
        var appData = new BaseAppData(executer, "127.0.0.1", "galtenix_test", new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()));
        try
        {
            executer.ExecuteNonQuery("INSERT INTO preferences (name, value) VALUES ('test-73', 'a')", null!);
            Assert.Equal("none", appData.GetDatabasePreference("test-73", "none"));

            Messenger.GlobalMessenger.PublishSynchronously(CacheClearEvent.GetEvent(CacheClearEventTypes.Database));
            Assert.Equal("a", appData.GetDatabasePreference("test-73", "none"));
        }
        finally
        {
            // Its connection closes with the test, so it answers no later clear.
            Messenger.GlobalMessenger.UnsubscribeFrom<CacheClearEvent>(appData);
        }
    }
}
