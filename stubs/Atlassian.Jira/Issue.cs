// Stands in for Atlassian.Jira.Issue (Atlassian.SDK): an issue whose fields are sent to Jira's
// REST API v2 on save (created the first time, updated afterwards).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace Atlassian.Jira
{
    public class Issue
    {
        private readonly Jira jira;
        private readonly string project;
        private readonly string parentIssueKey;
        private readonly Dictionary<string, ComparableString> customFields = new Dictionary<string, ComparableString>();

        internal Issue(Jira jira, string project, string parentIssueKey)
        {
            this.jira = jira;
            this.project = project;
            this.parentIssueKey = parentIssueKey;
            AffectsVersions = new ProjectVersionCollection();
        }

        public string Summary { get; set; }

        public string Description { get; set; }

        public string Environment { get; set; }

        public IssueType Type { get; set; }

        public IssuePriority Priority { get; set; }

        public ProjectVersionCollection AffectsVersions { get; }

        /// <summary>
        /// Null until the issue has been saved.
        /// </summary>
        public ComparableString Key { get; private set; }

        public ComparableString this[string customFieldName]
        {
            get => customFields.TryGetValue(customFieldName, out var value) ? value : null;
            set => customFields[customFieldName] = value;
        }

        public void SaveChanges()
        {
            SaveChangesAsync().GetAwaiter().GetResult();
        }

        public async Task<Issue> SaveChangesAsync(CancellationToken token = default)
        {
            var fields = new JsonObject();
            if (Key == null)
            {
                fields["project"] = new JsonObject { ["key"] = project };
                if (!string.IsNullOrEmpty(parentIssueKey))
                {
                    fields["parent"] = new JsonObject { ["key"] = parentIssueKey };
                }
            }
            if (Summary != null) fields["summary"] = Summary;
            if (Description != null) fields["description"] = Description;
            if (Environment != null) fields["environment"] = Environment;
            if (Type != null) fields["issuetype"] = Type.ToJson();
            if (Priority != null) fields["priority"] = Priority.ToJson();
            if (AffectsVersions.Count > 0)
            {
                var versions = new JsonArray();
                foreach (var version in AffectsVersions)
                {
                    versions.Add(new JsonObject { ["id"] = version.Id });
                }
                fields["versions"] = versions;
            }
            foreach (var customField in customFields)
            {
                var id = await jira.GetFieldIdAsync(customField.Key, token).ConfigureAwait(false);
                fields[id] = customField.Value?.Value;
            }

            var body = new JsonObject { ["fields"] = fields };
            if (Key == null)
            {
                var created = await jira.SendAsync(HttpMethod.Post, "rest/api/2/issue", body, token).ConfigureAwait(false);
                Key = (string)created?["key"];
            }
            else
            {
                await jira.SendAsync(HttpMethod.Put, "rest/api/2/issue/" + Uri.EscapeDataString(Key.Value), body, token).ConfigureAwait(false);
            }
            return this;
        }

        public Task<Comment> AddCommentAsync(string comment, CancellationToken token = default)
        {
            return AddCommentAsync(new Comment { Body = comment }, token);
        }

        /// <summary>
        /// The issue must have been saved; the server records the signed-in user as the author.
        /// </summary>
        public async Task<Comment> AddCommentAsync(Comment comment, CancellationToken token = default)
        {
            if (Key == null)
            {
                throw new InvalidOperationException("Unable to add comment to issue, issue has not been created.");
            }

            var body = new JsonObject { ["body"] = comment.Body };
            var result = await jira.SendAsync(HttpMethod.Post, "rest/api/2/issue/" + Uri.EscapeDataString(Key.Value) + "/comment", body, token).ConfigureAwait(false);
            comment.Id = (string)result?["id"];
            return comment;
        }
    }

    public class Comment
    {
        public string Id { get; internal set; }

        public string Author { get; set; }

        public string Body { get; set; }
    }
}
