/*
 * Request body for the password login. Snake-case naming turns, for example, ApplicationId into
 * application_id and RememberMe into remember_me in the JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace Integration.Bimplus.Dtos
{
    [JsonObject(NamingStrategyType = typeof(SnakeCaseNamingStrategy))]
    public class AuthorizeRequestDto
    {
        public Guid ApplicationId { get; set; }
        public Guid? ClientId { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }
        public bool RememberMe { get; set; }
    }
}
