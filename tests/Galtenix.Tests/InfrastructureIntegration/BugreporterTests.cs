using Atlassian.Jira;
using Galtenix.Tests.Support;
using Infrastructure.Integration;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.InfrastructureIntegration;

/// <summary>043's Jira bug reporter, as 033's ReportException calls it.</summary>
public class BugreporterTests
{
    private sealed class Issue : IJiraIssue
    {
        public string Project { get; init; }
        public string ParentKey { get; init; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public IssueType Type { get; set; }
        public IssuePriority Priority { get; set; }
        public string Environment { get; set; }
        public string Key { get; private set; }
        public string NextKey { get; init; }
        public Exception CommentError { get; init; }
        public Dictionary<string, string> Fields { get; } = new();
        public ComparableString this[string customFieldName] { set => Fields[customFieldName] = value?.Value; }
        public void SaveChanges() => Key = NextKey;
        public Task AddCommentAsync(string comment) => CommentError == null ? Task.CompletedTask : Task.FromException(CommentError);
    }

    private sealed class Client : IJiraClient
    {
        public List<Issue> Issues { get; } = new();
        public Exception CommentError;

        public IJiraIssue CreateIssue(string project, string galtenixVersion, string parentIssueKey)
        {
            var issue = new Issue { Project = project, ParentKey = parentIssueKey, NextKey = $"GALTENIX-{Issues.Count + 1}", CommentError = CommentError };
            Issues.Add(issue);
            return issue;
        }
    }

    // One test only: the parent key is kept for the whole process.
    [Fact]
    public void The_first_report_is_the_parent_of_the_later_ones_and_a_database_error_is_described_by_its_fields()
    {
        var client = new Client();
        Bugreporter.JiraClient = client;

        PostgresException databaseError;
        using (var connection = TestDatabase.Open())
        using (var command = new NpgsqlCommand("SELECT * FROM no_such_table_for_the_bug_report", connection))
        {
            databaseError = Assert.Throws<PostgresException>(() => command.ExecuteNonQuery());
        }

        var first = Bugreporter.ReportException(
            new ExceptionReportInformation { OriginalException = new InvalidOperationException("Room is locked") },
            new ExceptionReporterInformation { FullName = "Kari Nordmann", Email = "kari@example.org", DatabaseName = "galtenix" });
        var second = Bugreporter.ReportException(
            new ExceptionReportInformation { OriginalException = databaseError, Info = "While saving rooms" }, null);

        Assert.Equal(new[] { "GALTENIX-1", "GALTENIX-2" }, new[] { first, second });
        Assert.Equal(new[] { "GALTENIX", "GALTENIX" }, client.Issues.Select(i => i.Project));
        Assert.Null(client.Issues[0].ParentKey);
        Assert.Equal("6", client.Issues[0].Type.Id);
        Assert.Equal("Room is locked", client.Issues[0].Summary);
        Assert.Equal("Kari Nordmann <kari@example.org>", client.Issues[0].Fields["Reported by"]);

        Assert.Equal("GALTENIX-1", client.Issues[1].ParentKey);
        Assert.Equal("10200", client.Issues[1].Type.Id);
        Assert.StartsWith("While saving rooms\n", client.Issues[1].Description);
        Assert.Contains("Code: 42P01", client.Issues[1].Description);
        Assert.Contains("no_such_table_for_the_bug_report", client.Issues[1].Description);

        // A comment that Jira refuses still gives the saved issue's key.
        client.CommentError = new InvalidOperationException("Jira refused the comment");
        Assert.Equal("GALTENIX-3", Bugreporter.ReportException(
            new ExceptionReportInformation { OriginalException = new InvalidOperationException("Room is locked"), Comment = "While saving" }, null));
    }
}
