using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace Integration.Bimplus.Dtos
{
    /// <summary>
    /// Camel case applies to all properties except DisplayName, which has an explicit name.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ClientTeamDto
    {
        /// <summary>
        /// A guid
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The short teamname
        /// </summary>
        public string Slug { get; set; }

        /// <summary>
        /// The explicit name is all lower-case; camel case alone would produce displayName.
        /// </summary>
        [JsonProperty("displayname")]
        public string DisplayName { get; set; }

        /// <summary>
        /// The displayname
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The user id of the team owner
        /// </summary>
        public Guid Owner { get; set; }

        /// <summary>
        /// Indicates if the team was deactivated
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Indicates if the team is the current users main team
        /// </summary>
        public bool IsMyTeam { get; set; }

        /// <summary>
        /// A dict of rights (read, write) which map to the role of the current user
        /// </summary>
        public RightsDto Rights { get; set; }
    }
}
