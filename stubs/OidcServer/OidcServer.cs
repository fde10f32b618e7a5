// Stand-in for the OIDC sign-in server, as far as the client talks to it after the web sign-in:
// its token endpoint (POST {TokenEndpoint}, form grant_type=refresh_token&refresh_token=…), an
// HttpListener on 127.0.0.1. A refresh token it knows is spent and answered with a new access
// token and refresh token (JSON access_token, refresh_token, expires_in, token_type); any other
// gives 400 invalid_grant, as an OAuth server does.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace OidcServer;

public sealed class OidcServer : IDisposable
{
    private readonly HttpListener listener = new();
    private readonly ConcurrentDictionary<string, bool> refreshTokens = new();
    private readonly TimeSpan lifetime;

    public OidcServer(TimeSpan lifetime)
    {
        this.lifetime = lifetime;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint) probe.LocalEndpoint).Port;
        probe.Stop();
        TokenEndpoint = $"http://127.0.0.1:{port}/connect/token";
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
    }

    public string TokenEndpoint { get; }

    /// <summary>The access tokens issued, oldest first.</summary>
    public ConcurrentQueue<string> IssuedAccessTokens { get; } = new();

    /// <summary>Makes a refresh token known, as a sign-in would have issued it.</summary>
    public void AddRefreshToken(string refreshToken) => refreshTokens[refreshToken] = true;

    public void Start()
    {
        listener.Start();
        Task.Run(AcceptAsync);
    }

    public void Dispose() => listener.Close();

    private async Task AcceptAsync()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception) when (!listener.IsListening)
            {
                return;
            }
            _ = Task.Run(() => HandleAsync(context));
        }
    }

    private async Task HandleAsync(HttpListenerContext context)
    {
        try
        {
            if (context.Request.HttpMethod != "POST" || context.Request.Url!.AbsolutePath != "/connect/token")
            {
                context.Response.StatusCode = 404;
                return;
            }
            var form = ParseForm(await new StreamReader(context.Request.InputStream).ReadToEndAsync());
            string reply;
            if (form.GetValueOrDefault("grant_type") == "refresh_token"
                && form.TryGetValue("refresh_token", out var refreshToken)
                && refreshTokens.TryRemove(refreshToken, out _))
            {
                var accessToken = "access-" + Guid.NewGuid().ToString("N");
                var newRefreshToken = "refresh-" + Guid.NewGuid().ToString("N");
                refreshTokens[newRefreshToken] = true;
                IssuedAccessTokens.Enqueue(accessToken);
                reply = $"{{\"access_token\":\"{accessToken}\",\"refresh_token\":\"{newRefreshToken}\",\"expires_in\":{(int) lifetime.TotalSeconds},\"token_type\":\"Bearer\"}}";
            }
            else
            {
                context.Response.StatusCode = 400;
                reply = "{\"error\":\"invalid_grant\"}";
            }
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(reply));
        }
        finally
        {
            context.Response.Close();
        }
    }

    private static Dictionary<string, string> ParseForm(string body) =>
        body.Split('&', StringSplitOptions.RemoveEmptyEntries)
            .Select(pair => pair.Split('=', 2))
            .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
}
