using System.Net.Http;
using Infrastructure.StaticProxies;
using Integration.Bimplus;
using Integration.Bimplus.ConfigSettings;
using Integration.Bimplus.Http;
using Integration.Bimplus.Http.Dtos;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Galtenix.Tests.IntegrationBimplus
{
    /// <summary>
    /// The Bimplus connection over HTTP against the Bimplus stand-in server (stubs/BimplusServer):
    /// log in, pick team and project, read the project's rooms and write room attribute values, as
    /// the room sync does through BimplusApi.
    /// </summary>
    public sealed class BimplusRoomsTests : IDisposable
    {
        private readonly BimplusServer.BimplusServer server = new();

        public BimplusRoomsTests() => server.Start();

        public void Dispose() => server.Dispose();

        private sealed class SystemClock : IDateTimeProxy
        {
            public DateTime UtcNow => DateTime.UtcNow;
            public DateTime Now => DateTime.Now;
        }

        private sealed class ClientFactory : IHttpClientFactory
        {
            public HttpClient CreateClient(string name) => new HttpClient();
        }

        private BimplusApi CreateApi()
        {
            var options = Options.Create(new BimplusConfiguration { Server = server.Address.ToString(), ApplicationId = BimplusConfiguration.GaltenixBimplusApplicationId });
            var clock = new SystemClock();
            return new BimplusApi(new BimplusHttpClientHandler(
                new BimplusHttpClientFactory(new ClientFactory(), options),
                new BimplusHttpAuthorizer(options, clock),
                new TokenProvider(new TokenCacheManager(), clock, NullLogger<TokenProvider>.Instance),
                NullLogger<BimplusHttpClientHandler>.Instance));
        }

        [Fact]
        public async Task Rooms_of_the_chosen_project_are_read_and_their_attributes_written()
        {
            server.AddUser("anna@example.org", "secret");
            server.AddTeam("planning", "Planning");
            var project = server.AddProject("planning", "Hospital");
            server.AddProject("planning", "School");
            var room = server.AddRoom(project, Guid.NewGuid(), JObject.Parse(@"{ ""Room"": { ""name"": ""1.01"", ""area"": 12.5 } }"));
            var api = CreateApi();

            await api.ConnectAsync("anna@example.org", "secret");
            var team = Assert.Single(await api.GetTeamsAsync());
            Assert.Equal("Planning", team.DisplayName);
            var chosen = (await api.GetProjectsAsync(team.Slug)).Single(p => p.Name == "Hospital");

            var read = Assert.Single(await api.GetRoomsAsync(team.Slug, chosen.Id));
            Assert.Equal(room, read.Id);
            Assert.Equal("1.01", read.Attributes["Room"]["name"]);

            var changes = new ObjectUpdateDto { Attributes = new AttributesDto { ["Room"] = new Dictionary<string, object> { ["name"] = "1.01 Lab" } } };
            var answer = await api.UpdateRoomAsync(team.Slug, room, changes);
            Assert.Equal("1.01 Lab", answer.Attributes["Room"]["name"]);
            Assert.Equal("1.01 Lab", (string)server.GetRoomAttributes(room)["Room"]["name"]);
            Assert.Equal(12.5, (double)server.GetRoomAttributes(room)["Room"]["area"]);
            Assert.Equal(room, (await api.GetRoomAsync(team.Slug, room)).Id);
        }

        [Fact]
        public async Task An_unknown_team_fails_and_after_disconnecting_no_call_is_answered()
        {
            server.AddUser("anna@example.org", "secret");
            server.AddTeam("planning", "Planning");
            var api = CreateApi();
            await api.ConnectAsync("anna@example.org", "secret");

            var notFound = await Assert.ThrowsAsync<BimplusException>(() => api.GetProjectsAsync("other"));
            Assert.Equal(System.Net.HttpStatusCode.NotFound, notFound.StatusCode);

            await api.DisconnectAsync();
            await Assert.ThrowsAsync<BimplusUnauthorizedException>(() => api.GetTeamsAsync());
        }
    }
}
