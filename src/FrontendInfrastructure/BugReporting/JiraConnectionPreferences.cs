/*
 * Immutable set of JIRA connection settings: server URL, user name, password and project key. Each
 * value is checked for null or whitespace in the constructor, so an instance always holds four
 * non-blank strings.
 */
using Infrastructure.Extensions;
using Infrastructure.Preferences;

namespace Frontend.Infrastructure.BugReporting
{
    public class JiraConnectionPreferences : IJiraConnectionPreferences
    {
        public JiraConnectionPreferences(string url, string userName, string password, string project)
        {
            //Validate arguments.
            url.ThrowIfNullOrWhiteSpace(nameof(url));
            userName.ThrowIfNullOrWhiteSpace(nameof(userName));
            password.ThrowIfNullOrWhiteSpace(nameof(password));
            project.ThrowIfNullOrWhiteSpace(nameof(project));

            Url = url;
            UserName = userName;
            Password = password;
            Project = project;
        }

        public string Url { get; }
        public string UserName { get; }
        public string Password { get; }
        public string Project { get; }
    }
}
