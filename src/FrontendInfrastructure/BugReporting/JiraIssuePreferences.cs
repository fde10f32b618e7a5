/*
 * Immutable pair of strings holding the JIRA priority and issue type for auto-reported issues;
 * both must be non-blank to construct.
 */
using Infrastructure.Extensions;
using Infrastructure.Preferences;

namespace Frontend.Infrastructure.BugReporting
{
    public class JiraIssuePreferences : IJiraIssuePreferences
    {
        public JiraIssuePreferences(string priority, string type)
        {
            //Validate arguments.
            priority.ThrowIfNullOrWhiteSpace(nameof(priority));
            type.ThrowIfNullOrWhiteSpace(nameof(type));

            Priority = priority;
            Type = type;
        }

        public string Priority { get; }
        public string Type { get; }
    }
}
