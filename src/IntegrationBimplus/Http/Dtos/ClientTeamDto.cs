/*
 * Maps a team entry from Bimplus JSON using camel-case names. DisplayName is read from the
 * lowercase 'displayname' field, and Rights maps right names to flags and stays null when absent.
 */
namespace Integration.Bimplus.Http.Dtos {
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ClientTeamDto {
        public Guid Id { get; set; }

        public string Slug { get; set; }

        [JsonProperty("displayname")]
        public string DisplayName { get; set; }

        public string Name { get; set; }

        public Guid Owner { get; set; }

        public string Status { get; set; }

        public bool IsMyTeam { get; set; }

        public RightsDto Rights { get; set; }
    }
}
