/*
 * Request body for the refresh. It sends the remember-me token in place of a user id and password;
 * ClientId is written as client_id and may be null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace Integration.Bimplus.Dtos
{
    [JsonObject(NamingStrategyType = typeof(SnakeCaseNamingStrategy))]
    public class ReauthorizeRequestDto
    {
        public Guid ApplicationId { get; set; }
        public Guid? ClientId { get; set; }
        public bool RememberMe { get; set; }
        public string RememberMeToken { get; set; }
    }
}
