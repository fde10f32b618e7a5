using Frontend.Infrastructure.BugReporting;
using Frontend.Infrastructure.DI;
using Ninject;
using Infrastructure;
using Infrastructure.Preferences;
using Xunit;

namespace Galtenix.Tests.FrontendInfrastructure;

public class JiraBugReporterTests
{
    private sealed class DbPreferences(Dictionary<string, object> values) : IDbPreferenceService
    {
        public object GetDatabasePreference(string key, object defaultValue) => values.TryGetValue(key, out var value) ? value : defaultValue;
        public void SetDatabasePreferenceValue(string key, string value) => values[key] = value;
    }

    private static Dictionary<string, object> Preferences(string url, string password = "secret") => new()
    {
        ["jira-address"] = url,
        ["jira-username-autoreporter"] = "reporter",
        ["jira-password-autoreporter"] = password,
        ["jira-project-key-galtenix"] = "GAL",
        ["jira-issue-priority-autoreported"] = "Major",
        ["jira-issue-type-autoreported"] = "Bug",
    };

    private static JiraServer.JiraServer StartServer()
    {
        var server = new JiraServer.JiraServer("reporter", "secret");
        server.AddProject("GAL", "1.0", GaltenixInfo.GetVersion());
        foreach (var field in new[] { "Reported by", "Host", "Database", "Permissions" })
        {
            server.AddCustomField(field);
        }

        return server;
    }

    private sealed class Project : Domain.IProject
    {
        public string Id => "P-1";
        public string DatabaseName => "galtenix_test";
        public string ServerName => "127.0.0.1";
    }

    // The client's error reporter takes the bug factory and the reporter from the container.
    [Fact]
    public async Task A_bug_is_reported_as_a_jira_issue_and_its_repeat_as_a_comment_on_it()
    {
        using var server = StartServer();
        using var kernel = new StandardKernel(new FrontendInfrastructureModule());
        kernel.Bind<IDbPreferenceService>().ToConstant(new DbPreferences(Preferences(server.Url)));
        kernel.Bind<Domain.IProject>().ToConstant(new Project());
        kernel.Bind<Domain.IUser>().ToConstant(new Domain.User("ada", new Dictionary<string, Domain.PermissionLevel>(), new Dictionary<string, string>())
        {
            FirstName = "Ada", LastName = "Lovelace", RoomRights = Domain.PermissionLevel.Write,
        });
        var information = new ExceptionInformation
        {
            Exception = new InvalidOperationException("outer", new NullReferenceException("Room " + new string('s', 250))),
            Comment = "It happened while saving a room.",
        };

        var bug = kernel.Get<IBugFactory>().Create(information);
        var key = await kernel.Get<IBugReporter>().ReportAsync(bug);
        var again = await kernel.Get<IBugReporter>().ReportAsync(kernel.Get<IBugFactory>().Create(new ExceptionInformation { Exception = information.Exception }));

        Assert.Equal("GAL-1", key);
        Assert.Equal(key, again);
        var issue = Assert.Single(server.Issues);
        Assert.Equal(("NullReferenceException: Room " + new string('s', 250))[..197] + "...", (string)issue.Fields["summary"]);
        Assert.Equal(bug.Description, (string)issue.Fields["description"]);
        Assert.Equal("Bug", (string)issue.Fields["issuetype"]!["name"]);
        Assert.Equal("Major", (string)issue.Fields["priority"]!["name"]);
        Assert.Equal("2", (string)issue.Fields["versions"]![0]!["id"]);
        Assert.Equal("Ada Lovelace <NO_EMAIL>", (string)issue.Fields[server.FieldId("Reported by")]);
        Assert.Equal("127.0.0.1", (string)issue.Fields[server.FieldId("Host")]);
        Assert.Equal("galtenix_test", (string)issue.Fields[server.FieldId("Database")]);
        Assert.StartsWith("ada: admin False, rooms 2, equipment 5", (string)issue.Fields[server.FieldId("Permissions")]);
        Assert.Equal(2, issue.Comments.Count);
        Assert.Equal(information.Comment, issue.Comments[0]);
        Assert.Contains("Issue reoccurred", issue.Comments[1]);
        Assert.Contains("on galtenix_test (127.0.0.1). No comment attached.", issue.Comments[1]);
    }

    [Fact]
    public async Task Missing_preferences_or_a_refused_login_report_nothing()
    {
        using var server = StartServer();
        var missing = Preferences(server.Url);
        missing.Remove("jira-issue-type-autoreported");

        Assert.Throws<InvalidOperationException>(() => new JiraBugReporterFactory(new JiraAutoReportPreferences(new DbPreferences(missing))).Create());

        var refused = new JiraBugReporterFactory(new JiraAutoReportPreferences(new DbPreferences(Preferences(server.Url, "wrong")))).Create();
        await Assert.ThrowsAnyAsync<Exception>(() => refused.ReportAsync(new Bug { Summary = "s", Description = "d" }));
        Assert.Empty(server.Issues);
    }
}
