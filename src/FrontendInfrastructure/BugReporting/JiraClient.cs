/*
 * Wraps the Atlassian JIRA REST client for the configured project. It creates unsaved issues and
 * tags them with the project version whose name exactly matches the given client version.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Atlassian.Jira;

using Infrastructure.Extensions;
using Infrastructure.Preferences;

namespace Frontend.Infrastructure.BugReporting
{
    public class JiraClient : IJiraClient
    {
        private readonly IJiraConnectionPreferences preferences;
        private readonly Jira client;

        public JiraClient(IJiraConnectionPreferences preferences)
        {
            //Validate arguments.
            preferences.ThrowIfNull(nameof(preferences));
            
            //Initialize object.
            this.preferences = preferences;
            // The REST client is created once per JiraClient from the preferences' URL and
            // credentials and is reused for every issue.
            client = Jira.CreateRestClient(preferences.Url, preferences.UserName, preferences.Password);
        }

        /// <summary>
        /// Throws for a null or whitespace version. The project's version list is fetched on every
        /// call; the match is ordinal and case-sensitive. When no version matches, the issue is
        /// returned with no affected version. The issue is not saved; the caller must call
        /// SaveChanges.
        /// </summary>
        public async Task<IJiraIssue> CreateIssueAsync(string galtenixVersion, string? parentIssueKey = null, CancellationToken cancellationToken = default)
        {
            galtenixVersion.ThrowIfNullOrWhiteSpace(nameof(galtenixVersion));

            var issue = new JiraIssue(client.CreateIssue(preferences.Project, parentIssueKey));
            var version = (await client.Versions.GetVersionsAsync(preferences.Project, cancellationToken).ConfigureAwait(false))
                        .FirstOrDefault(v => v.Name.Equals(galtenixVersion, StringComparison.Ordinal));

            if(version == null) return issue;

            issue.AffectsVersions.Add(version);
            return issue;
        }
    }
}
