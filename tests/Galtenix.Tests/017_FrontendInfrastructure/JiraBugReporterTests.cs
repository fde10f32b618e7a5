using Frontend.Infrastructure.BugReporting;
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

    [Fact]
    public async Task A_bug_is_reported_as_a_jira_issue_and_its_repeat_as_a_comment_on_it()
    {
        using var server = StartServer();
        var reporter = new JiraBugReporterFactory(new JiraAutoReportPreferences(new DbPreferences(Preferences(server.Url)))).Create();
        var bug = new Bug
        {
            Summary = new string('s', 250),
            Description = "NullReferenceException at Room.Save",
            Comment = "It happened while saving a room.",
            Environment = "Windows 11",
            ReporterName = "Ada",
            ReporterEmail = "ada@example.invalid",
            Host = "127.0.0.1",
            Database = "galtenix_test",
        };

        var key = await reporter.ReportAsync(bug);
        var again = await reporter.ReportAsync(new Bug { Summary = "x", Description = bug.Description, Database = "other" });

        Assert.Equal("GAL-1", key);
        Assert.Equal(key, again);
        var issue = Assert.Single(server.Issues);
        Assert.Equal(new string('s', 197) + "...", (string)issue.Fields["summary"]);
        Assert.Equal(bug.Description, (string)issue.Fields["description"]);
        Assert.Equal("Bug", (string)issue.Fields["issuetype"]!["name"]);
        Assert.Equal("Major", (string)issue.Fields["priority"]!["name"]);
        Assert.Equal("2", (string)issue.Fields["versions"]![0]!["id"]);
        Assert.Equal("Ada <ada@example.invalid>", (string)issue.Fields[server.FieldId("Reported by")]);
        Assert.Equal("galtenix_test", (string)issue.Fields[server.FieldId("Database")]);
        // A blank custom field value is left out.
        Assert.False(issue.Fields.ContainsKey(server.FieldId("Permissions")));
        Assert.Equal(2, issue.Comments.Count);
        Assert.Equal(bug.Comment, issue.Comments[0]);
        Assert.Contains("Issue reoccurred", issue.Comments[1]);
        Assert.Contains("on other (NO_HOST). No comment attached.", issue.Comments[1]);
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
