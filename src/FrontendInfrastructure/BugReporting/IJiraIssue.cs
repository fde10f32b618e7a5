/*
 * Abstraction over a Jira issue built on Atlassian.Jira types. Summary, description, type,
 * priority and environment are settable, and custom fields are written by name through the
 * set-only indexer. Changes are persisted by a synchronous or an asynchronous save.
 */
using System.Threading;
using System.Threading.Tasks;
using Atlassian.Jira;

namespace Frontend.Infrastructure.BugReporting
{
    public interface IJiraIssue
    {
        string Summary { get; set; }

        string Description { get; set; }

        IssueType Type { get; set; }

        IssuePriority Priority { get; set; }

        string Environment { get; set; }

        string Key { get; }

        ComparableString this[string customFieldName] { set; }

        Task AddCommentAsync(string comment, CancellationToken cancellationToken = default);

        void SaveChanges();

        Task SaveChangesAsync(CancellationToken cancellationToken = default);
    }
}
