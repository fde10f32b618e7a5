using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.BugReporting
{
    /// <summary>
    /// Files a bug (for example as a Jira issue) and returns the key of the issue.
    /// </summary>
    public interface IBugReporter
    {
        Task<string> ReportAsync(IBug bug, CancellationToken cancellationToken = default);
    }
}
