// Stand-in for the Bimplus REST server (the client side is 014 Integration.Bimplus, BimplusApi over
// Http/BimplusHttpMethods): an HttpListener on 127.0.0.1 that keeps users, teams, projects and rooms
// in memory and answers the calls the client makes:
//   POST   v2/authorize                       log in by user and password, or renew by remember-me token
//   DELETE v2/authorize                       log the caller's token out
//   GET    v2/teams                           the teams
//   GET    v2/{team}/projects                 the team's projects
//   GET    v2/{team}/objects/{id}?type=Room   the rooms of a project (id of the project) or one room (its id)
//   GET    v2/{team}/objects/{project id}     the project's object: its "project" group names its properties template
//   PUT    v2/{team}/objects/{id}             sets the attribute values sent, answers the room's type and attributes
//   GET    v2/content/freeattributes          the free attributes defined (id, name, description, visible, type)
//   GET    v2/{team}/projects/{id}/attributes the project's free attributes set on its rooms (group "content", by id)
//   GET    v2/{team}/element-types/{type}/attributetemplates?projectAttributeTemplate={id}
//                                              a project's properties template's attribute groups: its free
//                                              attributes by the group they were defined in
// A free attribute is defined for a project (AddAttribute); every attribute can be changed (PUT sets any).
// Every call but authorize needs "Authorization: <token_type> <access_token>" with a live token (else 401).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace BimplusServer;

public sealed class BimplusServer : IDisposable
{
    private sealed record Team(Guid Id, string Slug, string Name);
    private sealed record Project(Guid Id, string TeamSlug, string Name, Guid PropertiesTemplate);
    private sealed record Room(Guid Id, Guid ProjectId, Guid ElementType, JObject Attributes);
    private sealed record Attribute(Guid ProjectId, string Group, Guid Id, string Name, string Description, bool Visible, string Type);

    private readonly HttpListener listener = new();
    private readonly Dictionary<string, string> passwords = new();
    private readonly List<Team> teams = new();
    private readonly List<Project> projects = new();
    private readonly List<Room> rooms = new();
    private readonly List<Attribute> attributes = new();
    private readonly ConcurrentDictionary<string, DateTime> accessTokens = new();
    private readonly ConcurrentDictionary<string, string> rememberMeTokens = new();
    private readonly object sync = new();

    public BimplusServer(int accessTokenSeconds = 3600)
    {
        AccessTokenSeconds = accessTokenSeconds;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint) probe.LocalEndpoint).Port;
        probe.Stop();
        Address = new Uri($"http://127.0.0.1:{port}/");
        listener.Prefixes.Add(Address.ToString());
    }

    public Uri Address { get; }

    public int AccessTokenSeconds { get; }

    public void Start()
    {
        listener.Start();
        Task.Run(AcceptAsync);
    }

    public void Dispose() => listener.Close();

    public void AddUser(string userId, string password)
    {
        lock (sync) passwords[userId] = password;
    }

    public Guid AddTeam(string slug, string name)
    {
        var team = new Team(Guid.NewGuid(), slug, name);
        lock (sync) teams.Add(team);
        return team.Id;
    }

    public Guid AddProject(string teamSlug, string name)
    {
        var project = new Project(Guid.NewGuid(), teamSlug, name, Guid.NewGuid());
        lock (sync) projects.Add(project);
        return project.Id;
    }

    /// <summary>A room of the project; attributes as the API has them: group, attribute id, value.</summary>
    public Guid AddRoom(Guid projectId, Guid elementType, JObject attributes)
    {
        var room = new Room(Guid.NewGuid(), projectId, elementType, attributes ?? new JObject());
        lock (sync) rooms.Add(room);
        return room.Id;
    }

    /// <summary>A free attribute of the project, in a group of its properties template; rooms hold its value in group "content" under its id.</summary>
    public void AddAttribute(Guid projectId, string group, Guid id, string name, string description, bool visible, string type)
    {
        lock (sync) attributes.Add(new Attribute(projectId, group, id, name, description, visible, type));
    }

    public JObject GetRoomAttributes(Guid roomId)
    {
        lock (sync) return (JObject) rooms.Single(r => r.Id == roomId).Attributes.DeepClone();
    }

    private async Task AcceptAsync()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;
            }

            _ = Task.Run(() => Answer(context));
        }
    }

    private void Answer(HttpListenerContext context)
    {
        var request = context.Request;
        var response = context.Response;
        try
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            var segments = request.Url.AbsolutePath.Trim('/').Split('/');
            var (status, reply) = Route(request.HttpMethod, segments, request, body);
            Write(response, status, reply);
        }
        catch (Exception e)
        {
            Write(response, 500, new JObject { ["message"] = e.Message });
        }
    }

    private (int, JToken) Route(string method, string[] segments, HttpListenerRequest request, string body)
    {
        if (segments.Length < 2 || segments[0] != "v2")
            return NotFound();

        if (segments.Length == 2 && segments[1] == "authorize")
        {
            if (method == "POST")
                return Authorize(JObject.Parse(body));
            if (method == "DELETE")
            {
                var token = TokenOf(request);
                if (token != null)
                    accessTokens.TryRemove(token, out _);
                return (200, null);
            }
        }

        if (!IsAuthorized(request))
            return (401, new JObject { ["message"] = "not authorized" });

        lock (sync)
        {
            if (method == "GET" && segments.Length == 2 && segments[1] == "teams")
                return (200, new JArray(teams.Select(t => new JObject { ["id"] = t.Id, ["slug"] = t.Slug, ["displayname"] = t.Name, ["name"] = t.Name })));

            if (method == "GET" && segments.Length == 3 && segments[1] == "content" && segments[2] == "freeattributes")
                return (200, new JArray(attributes.GroupBy(a => a.Id).Select(a => Definition(a.First()))));

            var team = segments[1];
            if (teams.All(t => t.Slug != team))
                return NotFound();

            if (method == "GET" && segments.Length == 3 && segments[2] == "projects")
                return (200, new JArray(projects.Where(p => p.TeamSlug == team)
                    .Select(p => new JObject { ["id"] = p.Id, ["teamSlug"] = p.TeamSlug, ["name"] = p.Name, ["hasWriteAccess"] = true })));

            if (method == "GET" && segments.Length == 5 && segments[2] == "projects" && segments[4] == "attributes"
                && Guid.TryParse(segments[3], out var projectId) && projects.Any(p => p.Id == projectId && p.TeamSlug == team))
                return (200, FreeAttributes(projectId, request.QueryString["type"] == "Room" ? rooms.Where(r => r.ProjectId == projectId) : Enumerable.Empty<Room>()));

            if (method == "GET" && segments.Length == 5 && segments[2] == "element-types" && segments[4] == "attributetemplates"
                && projects.SingleOrDefault(p => p.TeamSlug == team && p.PropertiesTemplate.ToString() == request.QueryString["projectAttributeTemplate"]) is { } templateProject)
                return (200, new JArray(attributes.Where(a => a.ProjectId == templateProject.Id).GroupBy(a => a.Group).Select((g, i) => new JObject
                {
                    ["id"] = Guid.NewGuid(),
                    ["name"] = g.Key,
                    ["orderNumber"] = i,
                    ["visible"] = true,
                    ["projectAttributeTemplate"] = templateProject.PropertiesTemplate,
                    ["elementTypes"] = new JArray(new JObject { ["id"] = segments[3] }),
                    ["freeAttributes"] = new JArray(g.Select(Definition))
                })));

            if (segments.Length == 4 && segments[2] == "objects" && Guid.TryParse(segments[3], out var id))
            {
                if (method == "GET")
                    return GetObjects(team, id, request.QueryString["type"]);
                if (method == "PUT")
                    return UpdateObject(team, id, JObject.Parse(body));
            }
        }

        return NotFound();
    }

    private (int, JToken) Authorize(JObject request)
    {
        var userId = (string) request["user_id"];
        var password = (string) request["password"];
        var rememberMe = (string) request["remember_me_token"];
        string user;
        lock (sync)
        {
            if (userId != null && passwords.TryGetValue(userId, out var known) && known == password)
                user = userId;
            else if (rememberMe != null && rememberMeTokens.TryGetValue(rememberMe, out var rememberedUser))
                user = rememberedUser;
            else
                return (401, new JObject { ["message"] = "wrong user or password" });
        }

        var accessToken = Guid.NewGuid().ToString("N");
        accessTokens[accessToken] = DateTime.UtcNow.AddSeconds(AccessTokenSeconds);
        var answer = new JObject
        {
            ["access_token"] = accessToken,
            ["token_type"] = "bearer",
            ["expires_in"] = AccessTokenSeconds,
            ["client_id"] = (string) request["client_id"] ?? Guid.NewGuid().ToString()
        };
        if (userId != null && (bool?) request["remember_me"] == true)
        {
            var token = Guid.NewGuid().ToString("N");
            rememberMeTokens[token] = user;
            answer["remember_me"] = true;
            answer["remember_me_token"] = token;
            answer["remember_me_expires_in"] = 14 * 24 * 3600;
        }

        return (200, answer);
    }

    private (int, JToken) GetObjects(string team, Guid id, string type)
    {
        if (type == null && projects.SingleOrDefault(p => p.Id == id && p.TeamSlug == team) is { } project)
            return (200, new JObject
            {
                ["id"] = project.Id,
                ["type"] = "Project",
                ["attributes"] = new JObject { ["project"] = new JObject { ["properties template"] = project.PropertiesTemplate } }
            });
        if (type != null && type != "Room")
            return (200, new JArray());
        var inTeam = rooms.Where(r => projects.Any(p => p.Id == r.ProjectId && p.TeamSlug == team)).ToList();
        var found = inTeam.Where(r => r.ProjectId == id).ToList();
        if (found.Count == 0)
            found = inTeam.Where(r => r.Id == id).ToList();
        if (found.Count == 0 && projects.All(p => p.Id != id))
            return NotFound();
        return (200, new JArray(found.Select(r => new JObject
        {
            ["id"] = r.Id,
            ["type"] = "Room",
            ["elementtyp"] = r.ElementType,
            ["attributes"] = r.Attributes.DeepClone()
        })));
    }

    private (int, JToken) UpdateObject(string team, Guid id, JObject update)
    {
        var room = rooms.SingleOrDefault(r => r.Id == id && projects.Any(p => p.Id == r.ProjectId && p.TeamSlug == team));
        if (room == null)
            return NotFound();
        if (update.GetValue("attributes", StringComparison.OrdinalIgnoreCase) is JObject groups)
        {
            foreach (var group in groups.Properties())
            {
                if (room.Attributes[group.Name] is not JObject target)
                    room.Attributes[group.Name] = target = new JObject();
                foreach (var attribute in ((JObject) group.Value).Properties())
                    target[attribute.Name] = attribute.Value.DeepClone();
            }
        }

        return (200, new JObject { ["type"] = "Room", ["attributes"] = room.Attributes.DeepClone() });
    }

    /// <summary>The project's free attributes set on the rooms, each once: the attributes of group "content" named by their id.</summary>
    private JArray FreeAttributes(Guid projectId, IEnumerable<Room> of)
    {
        var used = of.SelectMany(r => (r.Attributes["content"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>()).Select(attribute => attribute.Name).ToHashSet();
        return new(attributes.Where(a => a.ProjectId == projectId && used.Contains(a.Id.ToString())).GroupBy(a => a.Id).Select(a => Definition(a.First())));
    }

    private static JObject Definition(Attribute attribute) => new()
    {
        ["id"] = attribute.Id,
        ["name"] = attribute.Name,
        ["description"] = attribute.Description,
        ["visible"] = attribute.Visible,
        ["changeable"] = true,
        ["type"] = attribute.Type
    };

    private bool IsAuthorized(HttpListenerRequest request)
    {
        var token = TokenOf(request);
        return token != null && accessTokens.TryGetValue(token, out var until) && until > DateTime.UtcNow;
    }

    private static string TokenOf(HttpListenerRequest request)
    {
        var header = request.Headers["Authorization"];
        var parts = header?.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        return parts?.Length == 2 ? parts[1] : null;
    }

    private static (int, JToken) NotFound() => (404, new JObject { ["message"] = "not found" });

    private static void Write(HttpListenerResponse response, int status, JToken reply)
    {
        response.StatusCode = status;
        if (reply != null)
        {
            var bytes = Encoding.UTF8.GetBytes(reply.ToString());
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        response.Close();
    }
}
