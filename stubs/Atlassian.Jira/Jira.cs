// Stands in for Atlassian.Jira.Jira (Atlassian.SDK, which no registry serves here): a client of
// Jira's REST API v2 at the address it is created with, for the calls the bug reporters make.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace Atlassian.Jira
{
    public class Jira
    {
        private readonly HttpClient http;
        private Dictionary<string, string> fieldIdsByName;

        private Jira(string url, string username, string password)
        {
            var baseUrl = url.EndsWith("/", StringComparison.Ordinal) ? url : url + "/";
            http = new HttpClient { BaseAddress = new Uri(baseUrl) };
            http.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (!string.IsNullOrEmpty(username))
            {
                var token = Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
                http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", token);
            }
            Versions = new ProjectVersionService(this);
        }

        public static Jira CreateRestClient(string url, string username = null, string password = null)
        {
            return new Jira(url, username, password);
        }

        public IProjectVersionService Versions { get; }

        /// <summary>
        /// A new, unsaved issue of the project; with a parent key it is saved as that issue's sub-task.
        /// </summary>
        public Issue CreateIssue(string project, string parentIssueKey = null)
        {
            return new Issue(this, project, parentIssueKey);
        }

        internal async Task<JsonNode> SendAsync(HttpMethod method, string resource, JsonNode body, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(method, resource);
            if (body != null)
            {
                request.Content = new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json");
            }

            using var response = await http.SendAsync(request, cancellationToken).ConfigureAwait(false);
            var content = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                throw new InvalidOperationException($"Error Message: {(int)response.StatusCode} {response.ReasonPhrase}. Response Content: {content}");
            }

            return string.IsNullOrWhiteSpace(content) ? null : JsonNode.Parse(content);
        }

        /// <summary>
        /// Custom fields are set by their display name; the server's field list gives their ids.
        /// </summary>
        internal async Task<string> GetFieldIdAsync(string fieldName, CancellationToken cancellationToken)
        {
            if (fieldIdsByName == null)
            {
                var fields = await SendAsync(HttpMethod.Get, "rest/api/2/field", null, cancellationToken).ConfigureAwait(false);
                var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var field in fields?.AsArray() ?? new JsonArray())
                {
                    var name = (string)field?["name"];
                    if (name != null && !map.ContainsKey(name)) map[name] = (string)field["id"];
                }
                fieldIdsByName = map;
            }

            if (!fieldIdsByName.TryGetValue(fieldName, out var id))
            {
                throw new InvalidOperationException($"Could not find custom field with name '{fieldName}' on the JIRA server.");
            }
            return id;
        }
    }

    public interface IProjectVersionService
    {
        Task<IEnumerable<ProjectVersion>> GetVersionsAsync(string projectKey, CancellationToken token = default);
    }

    internal sealed class ProjectVersionService : IProjectVersionService
    {
        private readonly Jira jira;

        public ProjectVersionService(Jira jira)
        {
            this.jira = jira;
        }

        public async Task<IEnumerable<ProjectVersion>> GetVersionsAsync(string projectKey, CancellationToken token = default)
        {
            var versions = await jira.SendAsync(HttpMethod.Get, $"rest/api/2/project/{Uri.EscapeDataString(projectKey)}/versions", null, token).ConfigureAwait(false);
            return (versions?.AsArray() ?? new JsonArray())
                .Select(v => new ProjectVersion((string)v["id"], (string)v["name"]))
                .ToList();
        }
    }
}
