/*
 * Supplies Jira connection preferences and issue preferences through separate getters.
 */
namespace Frontend.Infrastructure.BugReporting
{
    public interface IJiraPreferencesService
    {
        IJiraConnectionPreferences GetConnectionPreferences();

        IJiraIssuePreferences GetIssuePreferences();
    }
}
