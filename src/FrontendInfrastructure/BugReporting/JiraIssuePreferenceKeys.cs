/*
 * Preference key strings for the priority and type given to auto-reported Jira issues.
 */
namespace Frontend.Infrastructure.BugReporting
{
    public static class JiraIssuePreferenceKeys
    {
        public const string PriorityAutoReported = "jira-issue-priority-autoreported";

        public const string TypeAutoReported = "jira-issue-type-autoreported";
    }
}
