/*
 * Files bugs as JIRA issues and avoids duplicates within one reporter instance. The first report
 * for a given Description creates an issue, fills in summary, description, environment, priority,
 * type and custom fields, saves it, and optionally adds the user's comment. Later reports with the
 * same Description add a "reoccurred" comment to the issue already filed. Each comment call is
 * limited to 5 seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Atlassian.Jira;

using Infrastructure;
using Infrastructure.Extensions;
using Infrastructure.Tasks;

namespace Frontend.Infrastructure.BugReporting
{
    public class JiraBugReporter : IBugReporter
    {
        private readonly IJiraClient client;
        private readonly IJiraIssuePreferences issuePreferences;

        /// <summary>
        /// In-memory cache keyed by the full bug description text. It lives only as long as this
        /// instance, so a newly created reporter files a fresh issue for an old bug.
        /// </summary>
        private readonly Dictionary<string, IJiraIssue> reportedIssuesByDescription;

        public JiraBugReporter(IJiraClient client, IJiraIssuePreferences issuePreferences)
        {
            client.ThrowIfNull(nameof(client));
            issuePreferences.ThrowIfNull(nameof(issuePreferences));
            
            this.client = client;
            this.issuePreferences = issuePreferences;

            reportedIssuesByDescription = new Dictionary<string, IJiraIssue>();
        }

        public async Task<string> ReportAsync(IBug bug, CancellationToken cancellationToken = default)
        {
            //Validate arguments.
            bug.ThrowIfNull(nameof(bug));

            // On a hit, no new issue is created; the returned key is that of the issue first filed
            // for this description.
            var reportedIssue = FindReportedIssue(bug);
            if(reportedIssue != null)
            {
                await UpdateReportedIssueAsync(bug, reportedIssue, cancellationToken);
                return reportedIssue.Key;
            }

            var issue = await CreateIssueAsync(bug, cancellationToken).ConfigureAwait(false);
            // The issue is saved first, so it exists on the server before a comment is attached to
            // it.
            await issue.SaveChangesAsync(cancellationToken).ConfigureAwait(false);
            if(!bug.Comment.IsNullOrWhiteSpace())
            {
                await AddCommentWithTimeOutAsync(issue, bug.Comment, TimeSpan.FromSeconds(5), cancellationToken).ConfigureAwait(false);
            }

            // The issue is cached only after saving and commenting succeed. If the comment times
            // out or fails, the issue still exists on the server but is not cached, so the next
            // identical report creates another issue.
            reportedIssuesByDescription.Add(bug.Description, issue);
            return issue.Key;
        }

        private static async Task UpdateReportedIssueAsync(IBug bug, IJiraIssue reportedIssue, CancellationToken cancellationToken)
        {
            var commentBuilder = new StringBuilder();
            // Produces a comment such as "Issue reoccurred at <UTC time, yyyy-MM-dd HH:mm:ss> on
            // NO_DATABASE (NO_HOST). No comment attached." when the database and host are null.
            commentBuilder.Append($"Issue reoccurred at {DateTime.UtcNow:yyyy-MM-dd HH:mm:ss} on {bug.Database ?? "NO_DATABASE"} ({bug.Host ?? "NO_HOST"}).");
            if(bug.Comment.IsNullOrWhiteSpace()) commentBuilder.Append(" No comment attached.");
            else
            {
                commentBuilder.AppendLine(" Comment attached:");
                commentBuilder.Append(bug.Comment);
            }

            await AddCommentWithTimeOutAsync(reportedIssue, commentBuilder.ToString(), TimeSpan.FromSeconds(5), cancellationToken).ConfigureAwait(false);
        }

        private static async Task AddCommentWithTimeOutAsync(IJiraIssue issue, string comment, TimeSpan timeoutDelay, CancellationToken cancellationToken = default)
        {
            // The token source comes from the CancelAfter extension with the timeout in
            // milliseconds (5000 for the 5-second callers) and is disposed once the comment call
            // returns or throws.
            using(var timedTokenSource = cancellationToken.CancelAfter((int)timeoutDelay.TotalMilliseconds))
            {
                await issue.AddCommentAsync(comment, timedTokenSource.Token).ConfigureAwait(false);
            }
        }

        private IJiraIssue? FindReportedIssue(IBug bug)
        {
            // A null Description makes the Dictionary lookup throw ArgumentNullException.
            if(!reportedIssuesByDescription.TryGetValue(bug.Description, out var issue)) return null;
            return issue;
        }

        private async Task<IJiraIssue> CreateIssueAsync(IBug bug, CancellationToken cancellationToken = default)
        {
            // GaltenixInfo.GetVersion() supplies the version to match against the project's JIRA
            // versions; no parent key is passed, so this is a top-level issue.
            var issue = await client.CreateIssueAsync(GaltenixInfo.GetVersion(), cancellationToken: cancellationToken)
                .ConfigureAwait(false);
            // The summary is limited to 200 characters and the description to short.MaxValue
            // (32767), with "..." as the truncation marker.
            issue.Summary = bug.Summary.Truncate(200, "...");
            issue.Description = bug.Description.Truncate(maxLength: short.MaxValue, "...");
            issue.Environment = bug.Environment;
            issue.Priority = issuePreferences.Priority;
            issue.Type = issuePreferences.Type;

            // "Reported by" is always set, because its placeholders make it non-empty; for
            // example, a null name and email give "NO_NAME <NO_EMAIL>".
            addCustomFieldValue("Reported by", (bug.ReporterName ?? "NO_NAME") + " <" + (bug.ReporterEmail ?? "NO_EMAIL") + ">");
            addCustomFieldValue("Host", bug.Host);
            addCustomFieldValue("Database", bug.Database);
            addCustomFieldValue("Permissions", bug.Permissions);

            return issue;


            // Lokal helper function
            void addCustomFieldValue(string key, string value)
            {
                // Null or whitespace values are skipped, so the custom field is left unset on the
                // issue.
                if(value.IsNullOrWhiteSpace()) return;

                issue[key] = value;
            }
        }
    }
}
