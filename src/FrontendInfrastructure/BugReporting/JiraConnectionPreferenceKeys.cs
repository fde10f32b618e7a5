/*
 * Preference key strings for the Jira server address, project key, and the auto-reporter account's
 * username and password.
 */
namespace Frontend.Infrastructure.BugReporting
{
    public static class JiraConnectionPreferenceKeys
    {
        public const string ServerAddress = "jira-address";

        public const string ProjectKeyGaltenix = "jira-project-key-galtenix";

        public const string UsernameAutoReporter = "jira-username-autoreporter";

        public const string PasswordAutoReporter = "jira-password-autoreporter";
    }
}
