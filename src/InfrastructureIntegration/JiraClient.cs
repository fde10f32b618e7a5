/*
 * Wraps the Atlassian Jira REST client behind small interfaces. JiraClient creates an issue in a
 * project, which becomes a sub-issue when a parent key is given. It then attaches the first
 * project version whose name exactly matches the given version. JiraIssue forwards each property,
 * the custom-field indexer, saving and commenting to the wrapped Atlassian issue.
 */
using Atlassian.Jira;
using System;
using System.Linq;

namespace Infrastructure.Integration
{
    public interface IJiraClient
    {
        IJiraIssue CreateIssue(string project, string galtenixVersion, string parentIssueKey);
    }

    class JiraClient : IJiraClient
    {
        /// <summary>
        /// One REST client is built with each JiraClient instance and reused for every issue it
        /// creates.
        /// </summary>
        private readonly Jira client = Jira.CreateRestClient("http://jira.example/jira/", "<jira-user>", "<jira-password>");

        public IJiraIssue CreateIssue(string project, string galtenixVersion, string parentIssueKey)
        {
            var issue = new JiraIssue(client.CreateIssue(project, parentIssueKey));

            // Blocks on the version request. The name match is ordinal and case-sensitive; the
            // break adds at most one version, and if no name matches, none is added.
            foreach (var ver in client.Versions.GetVersionsAsync(project).Result.Where(ver => ver.Name.Equals(galtenixVersion, StringComparison.Ordinal)))
            {
                issue.AffectsVersions.Add(ver);
                break;
            }

            return issue;
        }
    }

    public class JiraIssue : IJiraIssue
    {
        private readonly Issue issue;

        public JiraIssue(Issue issue)
        {
            this.issue = issue;
        }

        #region IJiraIssue implementation

        public string Summary { get { return issue.Summary; } set { issue.Summary = value; } }
        public string Description { get { return issue.Description; } set { issue.Description = value; } }
        public IssueType Type { get { return issue.Type; } set { issue.Type = value; } }
        public IssuePriority Priority { get { return issue.Priority; } set { issue.Priority = value; } }
        public string Environment { get { return issue.Environment; } set { issue.Environment = value; } }
        public ProjectVersionCollection AffectsVersions => issue.AffectsVersions;
        /// <summary>
        /// Yields null while the wrapped issue has no key.
        /// </summary>
        public string Key => issue.Key?.Value;

        /// <summary>
        /// This indexer is write-only and sets a custom field by its name. Bugreporter assigns
        /// plain strings to it.
        /// </summary>
        public ComparableString this[string customFieldName] { set { issue[customFieldName] = value; } }

        public void SaveChanges()
        {
            issue.SaveChanges();
        }

        public System.Threading.Tasks.Task AddCommentAsync(string comment)
        {
            return issue.AddCommentAsync(comment);
        }

        #endregion
    }

    public interface IJiraIssue
    {
        string Summary { set; get; }
        string Description { set; get; }
        IssueType Type { set; get; }
        IssuePriority Priority { set; get; }
        string Environment { set; get; }
        string Key { get; }

        ComparableString this[string customFieldName] { set; }

        void SaveChanges();

        System.Threading.Tasks.Task AddCommentAsync(string comment);
    }
}
