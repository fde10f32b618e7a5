/*
 * Body of the login request. Snake-case naming turns the properties into JSON names such as
 * application_id, user_id and remember_me.
 */
namespace Integration.Bimplus.Http.Dtos {
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    [JsonObject(NamingStrategyType = typeof(SnakeCaseNamingStrategy))]
    public class AuthorizeRequestDto {
        public Guid ApplicationId { get; set; }

        public Guid? ClientId { get; set; }

        public string UserId { get; set; }

        public string Password { get; set; }

        public bool RememberMe { get; set; }
    }
}
