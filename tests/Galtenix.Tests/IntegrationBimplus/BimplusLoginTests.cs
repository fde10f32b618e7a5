using System.Net;
using System.Net.Http;
using Infrastructure.StaticProxies;
using Integration.Bimplus;
using Integration.Bimplus.ConfigSettings;
using Integration.Bimplus.Http;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Galtenix.Tests.IntegrationBimplus
{
    /// <summary>
    /// The Bimplus login job through 014's own HTTP layer, composed as 024's BimplusNinjectModule binds it,
    /// against a small in-test answer of the /v2/authorize and /v2/teams calls.
    /// </summary>
    public class BimplusLoginTests
    {
        private sealed class Clock : IDateTimeProxy
        {
            public DateTime UtcNow { get; set; } = new DateTime(2026, 1, 5, 10, 0, 0, DateTimeKind.Utc);
            public DateTime Now => UtcNow.ToLocalTime();
        }

        /// <summary>In-test Bimplus server: one user, access tokens valid 60 s, remember-me tokens a day.</summary>
        private sealed class Server : HttpMessageHandler
        {
            private int issued;
            public string CurrentToken;
            public string RememberMeToken;
            public readonly List<JObject> AuthorizeBodies = new();
            public readonly List<string> TeamsAuthorization = new();

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                var path = request.RequestUri.AbsolutePath;
                if (path == "/v2/authorize" && request.Method == HttpMethod.Post)
                {
                    var body = JObject.Parse(await request.Content.ReadAsStringAsync(cancellationToken));
                    AuthorizeBodies.Add(body);
                    var byPassword = (string)body["user_id"] == "anna@example.org" && (string)body["password"] == "secret";
                    var byRememberMe = RememberMeToken != null && (string)body["remember_me_token"] == RememberMeToken;
                    if (!byPassword && !byRememberMe)
                    {
                        return new HttpResponseMessage(HttpStatusCode.Unauthorized) { Content = new StringContent("{\"message\":\"wrong user or password\"}") };
                    }
                    CurrentToken = "token-" + ++issued;
                    var answer = new JObject { ["access_token"] = CurrentToken, ["token_type"] = "bearer", ["expires_in"] = 60, ["client_id"] = Guid.NewGuid() };
                    if (byPassword)
                    {
                        RememberMeToken = "remember-" + issued;
                        answer["remember_me"] = true;
                        answer["remember_me_token"] = RememberMeToken;
                        answer["remember_me_expires_in"] = 86400;
                    }
                    return Json(answer.ToString());
                }
                if (path == "/v2/authorize" && request.Method == HttpMethod.Delete)
                {
                    CurrentToken = null;
                    return new HttpResponseMessage(HttpStatusCode.OK);
                }
                if (path == "/v2/teams")
                {
                    var auth = request.Headers.Authorization;
                    TeamsAuthorization.Add(auth?.ToString());
                    if (CurrentToken == null || auth?.Parameter != CurrentToken)
                    {
                        return new HttpResponseMessage(HttpStatusCode.Unauthorized);
                    }
                    return Json("[{\"id\":\"" + Guid.NewGuid() + "\",\"slug\":\"planning\",\"displayname\":\"Planning\"}]");
                }
                return new HttpResponseMessage(HttpStatusCode.NotFound);
            }

            private static HttpResponseMessage Json(string json) =>
                new(HttpStatusCode.OK) { Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") };
        }

        private sealed class ClientFactory : IHttpClientFactory
        {
            private readonly HttpMessageHandler handler;
            public ClientFactory(HttpMessageHandler handler) => this.handler = handler;
            public HttpClient CreateClient(string name) => new HttpClient(handler, disposeHandler: false);
        }

        private static BimplusHttpClientHandler CreateHandler(Server server, Clock clock)
        {
            var options = Options.Create(new BimplusConfiguration { Server = "http://127.0.0.1/", ApplicationId = BimplusConfiguration.GaltenixBimplusApplicationId });
            return new BimplusHttpClientHandler(
                new BimplusHttpClientFactory(new ClientFactory(server), options),
                new BimplusHttpAuthorizer(options, clock),
                new TokenProvider(new TokenCacheManager(), clock, NullLogger<TokenProvider>.Instance),
                NullLogger<BimplusHttpClientHandler>.Instance);
        }

        private static BimplusApi CreateApi(Server server, Clock clock) => new BimplusApi(CreateHandler(server, clock));

        [Fact]
        public async Task Login_sends_the_token_and_renews_it_by_remember_me()
        {
            var server = new Server();
            var clock = new Clock();
            var api = CreateApi(server, clock);

            var rememberMe = await api.ConnectAsync("anna@example.org", "secret");
            Assert.Equal("remember-1", rememberMe.ReconnectToken);
            Assert.Equal("anna@example.org", rememberMe.UserId);
            Assert.Equal("secret", (string)server.AuthorizeBodies[0]["password"]);
            Assert.True((bool)server.AuthorizeBodies[0]["remember_me"]);

            var teams = await api.GetTeamsAsync();
            Assert.Equal("planning", Assert.Single(teams).Slug);
            Assert.Equal("bearer token-1", server.TeamsAuthorization.Last());

            // The access token has run out: the next call renews it with the remember-me token.
            clock.UtcNow = clock.UtcNow.AddMinutes(5);
            await api.GetTeamsAsync();
            Assert.Equal("remember-1", (string)server.AuthorizeBodies.Last()["remember_me_token"]);
            Assert.Null(server.AuthorizeBodies.Last()["password"]);
            Assert.Equal("bearer token-2", server.TeamsAuthorization.Last());
        }

        [Fact]
        public async Task The_sign_in_check_follows_login_and_logout()
        {
            var handler = CreateHandler(new Server(), new Clock());
            var api = new BimplusApi(handler);
            Assert.False(handler.IsAuthorizated());

            await api.ConnectAsync("anna@example.org", "secret");
            Assert.True(handler.IsAuthorizated());

            await api.DisconnectAsync();
            Assert.False(handler.IsAuthorizated());
        }

        [Fact]
        public async Task Refused_login_and_calls_without_login_throw_unauthorized()
        {
            var server = new Server();
            var clock = new Clock();
            var api = CreateApi(server, clock);

            var refused = await Assert.ThrowsAsync<BimplusUnauthorizedException>(() => api.ConnectAsync("anna@example.org", "wrong"));
            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
            Assert.Contains("wrong user or password", refused.ErrorText);

            await Assert.ThrowsAsync<BimplusUnauthorizedException>(() => api.GetTeamsAsync());
            Assert.Empty(server.TeamsAuthorization);

            // After a day the remember-me token is gone too: no renewal, the user must log in again.
            await api.ConnectAsync("anna@example.org", "secret");
            clock.UtcNow = clock.UtcNow.AddDays(2);
            await Assert.ThrowsAsync<BimplusUnauthorizedException>(() => api.GetTeamsAsync());
            Assert.Equal(2, server.AuthorizeBodies.Count);
        }
    }
}
