/*
 * Asynchronous contract that creates a Jira issue from a version string, optionally under a parent
 * issue key.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.BugReporting
{
    public interface IJiraClient
    {
        Task<IJiraIssue> CreateIssueAsync(string galtenixVersion, string parentIssueKey = null, CancellationToken cancellationToken = default);
    }
}
