/*
 * Jira server URL, login credentials and project key for connecting.
 */
namespace Frontend.Infrastructure.BugReporting
{
    public interface IJiraConnectionPreferences
    {
        string Url { get; }

        string UserName { get; }

        string Password { get; }

        string Project { get; }
    }
}
