using System.Net.Http;
using Infrastructure;
using Infrastructure.StaticProxies;
using Integration.Bimplus;
using Integration.Bimplus.AttributeConfigurations;
using Integration.Bimplus.ConfigSettings;
using Integration.Bimplus.Http;
using Integration.Bimplus.Rooms;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.ElementData;
using Integration.Concepts.Syncing;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Galtenix.Tests.IntegrationBimplus
{
    /// <summary>
    /// The room sync's remote side: BimplusRoomHandler reads the rooms of the chosen project
    /// from the Bimplus stand-in server as BimplusRooms; values are read in the type the sync asks
    /// for, changed values are kept as the room's pending updates and sent with UpdateRoomAsync.
    /// </summary>
    public sealed class BimplusRoomHandlerTests : IDisposable
    {
        private readonly BimplusServer.BimplusServer server = new();

        public BimplusRoomHandlerTests() => server.Start();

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

        private sealed class NoConfiguration : IBimplusAttributeConfigurationProvider
        {
            public IAttributeConfiguration GetCurrentRoomAttributeConfiguration() => null;
        }

        private static readonly string AreaKey = BimPlusRoomAttributeIds.ToGuidExternalId(BimPlusRoomAttributeIds.NetFloorAreaId);

        private static IExternalAttributeDefinition Attribute(string key) => new ExternalAttributeDefinitionCommon(key, $"{key}", $"Room");

        [Fact]
        public async Task The_rooms_of_the_project_are_read_converted_and_only_changed_values_sent()
        {
            server.AddUser("anna@example.org", "secret");
            server.AddTeam("planning", "Planning");
            var project = server.AddProject("planning", "Hospital");
            var roomId = server.AddRoom(project, Guid.NewGuid(), JObject.Parse(
                $@"{{ ""general"": {{ ""name"": ""1.01"" }}, ""content"": {{ ""{BimPlusRoomAttributeIds.NetFloorAreaId}"": 12.3456 }} }}"));
            var options = Options.Create(new BimplusConfiguration { Server = server.Address.ToString(), ApplicationId = BimplusConfiguration.GaltenixBimplusApplicationId });
            var clock = new SystemClock();
            var api = new BimplusApi(new BimplusHttpClientHandler(
                new BimplusHttpClientFactory(new ClientFactory(), options),
                new BimplusHttpAuthorizer(options, clock),
                new TokenProvider(new TokenCacheManager(), clock, NullLogger<TokenProvider>.Instance),
                NullLogger<BimplusHttpClientHandler>.Instance));
            await api.ConnectAsync("anna@example.org", "secret");
            var handler = new BimplusRoomHandler(api, Options.Create(new BimplusSyncOptions { TeamSlug = "planning", ProjectId = project }),
                new NoConfiguration(), null, new BimplusRoomAttributeManager(null));

            var room = Assert.IsType<BimplusRoom>(Assert.Single(handler.GetExternalItems()));
            Assert.Equal(roomId.ToString(), room.Id);
            Assert.Equal("1.01", room.Name);
            Assert.True(room.ElementHasParam(Attribute(AreaKey)));
            Assert.False(room.ElementHasParam(Attribute("attributes.content.none")));

            var asDecimal = new SyncDataManagerBase<Domain.Room>.RequestType(new AttributeType(AttributeDataType.Decimal), null);
            Assert.Equal(12.35m, room.GetElementValue(Attribute(AreaKey), asDecimal).Value);
            var asText = new SyncDataManagerBase<Domain.Room>.RequestType(new AttributeType(AttributeDataType.Text), null);
            Assert.Equal("12.3456", room.GetElementValue(Attribute(AreaKey), asText).Value);

            room.SetElementValue(new ElementValue("1.01"), Attribute(BimPlusRoomAttributeIds.Name), false, false);
            Assert.False(room.HasUpdates());

            room.SetElementValue(new ElementValue("1.01 Lab"), Attribute(BimPlusRoomAttributeIds.Name), false, false);
            Assert.True(room.HasUpdates());
            Assert.Equal("1.01 Lab", room.Name);
            await api.UpdateRoomAsync("planning", new Guid(room.Id), room.GetChanges());
            Assert.Equal("1.01 Lab", (string)server.GetRoomAttributes(roomId)["general"]["name"]);
            Assert.Equal(12.3456, (double)server.GetRoomAttributes(roomId)["content"][BimPlusRoomAttributeIds.NetFloorAreaId.ToString()]);
        }
    }
}
