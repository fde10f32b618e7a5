/*
 * Reads the JIRA auto-reporter settings from the database preference service and packages them as
 * connection and issue preference objects. A missing value, or a value the preference constructors
 * reject with an ArgumentException, becomes a JiraPreferencesMissingException.
 * JiraBugReporterFactory catches that exception and rewraps it.
 */
using System;

using Infrastructure.Extensions;
using Infrastructure.Preferences;

namespace Frontend.Infrastructure.BugReporting
{
    public class JiraAutoReportPreferences : IJiraPreferencesService
    {
        private readonly IDbPreferenceService dbPreferenceService;

        public JiraAutoReportPreferences(IDbPreferenceService dbPreferenceService)
        {
            dbPreferenceService.ThrowIfNull(nameof(dbPreferenceService));
            this.dbPreferenceService = dbPreferenceService;
        }

        /// <summary>
        /// Four keys are read: the server address, the auto-reporter user name and password, and
        /// the project key. Any one of them missing fails the whole call.
        /// </summary>
        public IJiraConnectionPreferences GetConnectionPreferences()
        {
            try
            {
                return new JiraConnectionPreferences(GetPreference<string>("jira-address"),
                    GetPreference<string>("jira-username-autoreporter"), GetPreference<string>("jira-password-autoreporter"),
                    GetPreference<string>("jira-project-key-galtenix"));
            }
            catch(ArgumentException exception)
            {
                throw new JiraPreferencesMissingException($"The JIRA auto-reporter connection preferences are missing.", exception); }
        }

        /// <summary>
        /// Reads the priority and issue type that are assigned to every auto-reported issue.
        /// </summary>
        public IJiraIssuePreferences GetIssuePreferences()
        {
            try
            {
                return new JiraIssuePreferences(GetPreference<string>("jira-issue-priority-autoreported"),
                    GetPreference<string>("jira-issue-type-autoreported"));
            }
            catch(ArgumentException exception)
            {
                throw new JiraPreferencesMissingException($"The JIRA auto-reporter issue preferences are missing.", exception); }
        }
        
        /// <summary>
        /// The service is given default(TType) as the fallback, so a key that is absent comes back
        /// as null for reference types and is turned into an ArgumentException. The catch blocks in
        /// the public methods rely on this exception type.
        /// </summary>
        private TType GetPreference<TType>(string key)
        {
            TType preference = dbPreferenceService.GetPreference<TType>(key, default(TType));

            if(Equals(preference, null))
                throw new ArgumentException($"The value of preference '{key}' was null or empty.", nameof(key));

            return preference;
        }
    }
}
