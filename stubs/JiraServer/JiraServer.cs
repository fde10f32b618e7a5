// Stands in for a Jira server's REST API v2 (the part the bug reporter uses): GET field,
// GET project/{key}/versions, POST issue, PUT issue/{key}, POST issue/{key}/comment, with Basic
// authentication. Everything is kept in memory; it listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace JiraServer
{
    public sealed class JiraServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string authorization;
        private readonly Dictionary<string, List<(string Id, string Name)>> versionsByProject = new Dictionary<string, List<(string, string)>>(StringComparer.Ordinal);
        private readonly List<(string Id, string Name)> fields = new List<(string, string)>
        {
            ("summary", "Summary"), ("description", "Description"), ("environment", "Environment"),
            ("issuetype", "Issue Type"), ("priority", "Priority"), ("versions", "Affects Version/s")
        };
        private readonly Dictionary<string, JiraIssueRecord> issues = new Dictionary<string, JiraIssueRecord>(StringComparer.Ordinal);
        private readonly object sync = new object();
        private int nextIssueId = 10000;
        private int nextCommentId = 20000;

        public JiraServer(string userName, string password)
        {
            authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password));
            var port = FreePort();
            Url = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(ServeAsync);
        }

        public string Url { get; }

        public void AddProject(string key, params string[] versionNames)
        {
            lock (sync)
            {
                versionsByProject[key] = versionNames.Select((name, i) => ((i + 1).ToString(), name)).ToList();
            }
        }

        public void AddCustomField(string name)
        {
            lock (sync)
            {
                fields.Add(("customfield_" + (10100 + fields.Count), name));
            }
        }

        public IReadOnlyList<JiraIssueRecord> Issues
        {
            get { lock (sync) { return issues.Values.ToList(); } }
        }

        /// <summary>
        /// A field of an issue by its display name (custom fields) or id.
        /// </summary>
        public string FieldId(string name)
        {
            lock (sync)
            {
                return fields.First(f => f.Name == name || f.Id == name).Id;
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task ServeAsync()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    return;
                }

                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Reply(context, 500, new JsonObject { ["errorMessages"] = new JsonArray(e.Message) });
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            if (request.Headers["Authorization"] != authorization)
            {
                Reply(context, 401, new JsonObject { ["errorMessages"] = new JsonArray("Unauthorized") });
                return;
            }

            var path = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            if (path.Length < 3 || path[0] != "rest" || path[1] != "api" || path[2] != "2")
            {
                Reply(context, 404, null);
                return;
            }

            var resource = path.Skip(3).ToArray();
            var body = ReadBody(request);
            lock (sync)
            {
                if (request.HttpMethod == "GET" && resource.Length == 1 && resource[0] == "field")
                {
                    Reply(context, 200, new JsonArray(fields.Select(f => (JsonNode)new JsonObject { ["id"] = f.Id, ["name"] = f.Name, ["custom"] = f.Id.StartsWith("customfield_") }).ToArray()));
                }
                else if (request.HttpMethod == "GET" && resource.Length == 3 && resource[0] == "project" && resource[2] == "versions")
                {
                    if (!versionsByProject.TryGetValue(resource[1], out var versions))
                    {
                        Reply(context, 404, new JsonObject { ["errorMessages"] = new JsonArray($"No project could be found with key '{resource[1]}'.") });
                        return;
                    }

                    Reply(context, 200, new JsonArray(versions.Select(v => (JsonNode)new JsonObject { ["id"] = v.Id, ["name"] = v.Name }).ToArray()));
                }
                else if (request.HttpMethod == "POST" && resource.Length == 1 && resource[0] == "issue")
                {
                    CreateIssue(context, body?["fields"] as JsonObject);
                }
                else if (request.HttpMethod == "PUT" && resource.Length == 2 && resource[0] == "issue")
                {
                    if (!issues.TryGetValue(resource[1], out var issue))
                    {
                        Reply(context, 404, null);
                        return;
                    }

                    foreach (var field in (body?["fields"] as JsonObject) ?? new JsonObject())
                    {
                        issue.Fields[field.Key] = field.Value?.DeepClone();
                    }

                    Reply(context, 204, null);
                }
                else if (request.HttpMethod == "POST" && resource.Length == 3 && resource[0] == "issue" && resource[2] == "comment")
                {
                    if (!issues.TryGetValue(resource[1], out var issue))
                    {
                        Reply(context, 404, null);
                        return;
                    }

                    var id = (nextCommentId++).ToString();
                    issue.Comments.Add((string)body?["body"]);
                    Reply(context, 201, new JsonObject { ["id"] = id, ["body"] = (string)body?["body"] });
                }
                else
                {
                    Reply(context, 404, null);
                }
            }
        }

        private void CreateIssue(HttpListenerContext context, JsonObject issueFields)
        {
            var projectKey = (string)issueFields?["project"]?["key"];
            if (projectKey == null || !versionsByProject.ContainsKey(projectKey))
            {
                Reply(context, 400, new JsonObject { ["errors"] = new JsonObject { ["project"] = "valid project is required" } });
                return;
            }

            var unknown = issueFields.Select(f => f.Key).Where(k => k != "project" && k != "parent" && fields.All(f => f.Id != k)).ToList();
            if (unknown.Any())
            {
                Reply(context, 400, new JsonObject { ["errors"] = new JsonObject { [unknown[0]] = "Field cannot be set. It is not on the appropriate screen, or unknown." } });
                return;
            }

            if (string.IsNullOrWhiteSpace((string)issueFields["summary"]))
            {
                Reply(context, 400, new JsonObject { ["errors"] = new JsonObject { ["summary"] = "You must specify a summary of the issue." } });
                return;
            }

            var id = nextIssueId++;
            var key = projectKey + "-" + (issues.Count(i => i.Value.Project == projectKey) + 1);
            var record = new JiraIssueRecord(key, projectKey, (JsonObject)issueFields.DeepClone());
            issues[key] = record;
            Reply(context, 201, new JsonObject { ["id"] = id.ToString(), ["key"] = key, ["self"] = Url + "rest/api/2/issue/" + id });
        }

        private static JsonNode ReadBody(HttpListenerRequest request)
        {
            if (!request.HasEntityBody)
            {
                return null;
            }

            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
            {
                var text = reader.ReadToEnd();
                return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
            }
        }

        private static void Reply(HttpListenerContext context, int status, JsonNode body)
        {
            context.Response.StatusCode = status;
            if (body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }

            context.Response.Close();
        }
    }

    public sealed class JiraIssueRecord
    {
        public JiraIssueRecord(string key, string project, JsonObject fields)
        {
            Key = key;
            Project = project;
            Fields = fields;
        }

        public string Key { get; }
        public string Project { get; }
        public JsonObject Fields { get; }
        public List<string> Comments { get; } = new List<string>();
    }
}
