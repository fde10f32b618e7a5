/*
 * Builds a ready-to-use JiraBugReporter by loading the connection and issue preferences and
 * creating a new JiraClient for them. Missing preferences are reported as an
 * InvalidOperationException that wraps the original exception.
 */
using System;

using Infrastructure.Extensions;

namespace Frontend.Infrastructure.BugReporting
{
    public class JiraBugReporterFactory : IBugReporterFactory
    {
        private readonly IJiraPreferencesService jiraPreferencesService;

        public JiraBugReporterFactory(IJiraPreferencesService jiraPreferencesService)
        {
            jiraPreferencesService.ThrowIfNull(nameof(jiraPreferencesService));
            this.jiraPreferencesService = jiraPreferencesService;
        }

        /// <summary>
        /// Each call returns a new reporter with its own empty duplicate cache and a new REST
        /// client, so callers that want duplicates merged must reuse one instance.
        /// </summary>
        public IBugReporter Create()
        {
            try
            {
                var connectionPreferences = jiraPreferencesService.GetConnectionPreferences();
                var issuePreferences = jiraPreferencesService.GetIssuePreferences();

                return new JiraBugReporter(new JiraClient(connectionPreferences), issuePreferences);
            }
            catch(JiraPreferencesMissingException exception)
            {
                throw new InvalidOperationException(
                    "Cannot create JiraBugReporter because one or more preferences are missing.", exception); 
            }
        }
    }
}
