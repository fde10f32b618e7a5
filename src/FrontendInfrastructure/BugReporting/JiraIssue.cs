/*
 * Adapts an Atlassian.Jira Issue to IJiraIssue by forwarding every property and method to the
 * wrapped issue. Only the interface members are exposed: custom fields can be written but not
 * read, and comments are always added with the author "Anonymous".
 */
using System.Threading;
using System.Threading.Tasks;

using Atlassian.Jira;

namespace Frontend.Infrastructure.BugReporting
{
    public sealed class JiraIssue : IJiraIssue
    {
        private readonly Atlassian.Jira.Issue issue;

        public JiraIssue(Issue issue)
        {
            this.issue = issue;
        }

        #region Properties

        public string Summary { get => issue.Summary; set => issue.Summary = value; }
        public string Description { get => issue.Description; set => issue.Description = value; }
        public IssueType Type { get => issue.Type; set => issue.Type = value; }
        public IssuePriority Priority { get => issue.Priority; set => issue.Priority = value; }
        public string Environment { get => issue.Environment; set => issue.Environment = value; }
        public ProjectVersionCollection AffectsVersions => issue.AffectsVersions;
        /// <summary>
        /// Key is null until the issue has been saved on the server, because the wrapped issue has
        /// no key before then.
        /// </summary>
        public string Key => issue.Key?.Value;

        /// <summary>
        /// Write-only access to custom fields by field name, as used by JiraBugReporter for
        /// "Reported by", "Host", "Database" and "Permissions".
        /// </summary>
        public ComparableString this[string customFieldName]
        {
            set => issue[customFieldName] = value;
        }

        #endregion

        #region Methods

        public async Task AddCommentAsync(string comment, CancellationToken cancellationToken = default)
        {
            var jiraComment = new Comment { Author = "Anonymous", Body = comment };
            await issue.AddCommentAsync(jiraComment, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Both save variants persist all pending property changes; creating the issue on the
        /// server happens on the first save.
        /// </summary>
        public void SaveChanges() => issue.SaveChanges();
        public async Task SaveChangesAsync(CancellationToken cancellationToken = default) =>
            await issue.SaveChangesAsync(cancellationToken).ConfigureAwait(false);

        #endregion
    }
}
