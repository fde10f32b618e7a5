/*
 * Priority and type names to apply to reported issues.
 */
namespace Frontend.Infrastructure.BugReporting
{
    public interface IJiraIssuePreferences
    {
        string Priority { get; }

        string Type { get; }
    }
}
