/*
 * Body of the remember-me reauthorization. Snake-case naming sends RememberMeToken as
 * remember_me_token alongside application_id and client_id.
 */
namespace Integration.Bimplus.Http.Dtos {
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    [JsonObject(NamingStrategyType = typeof(SnakeCaseNamingStrategy))]
    public class ReauthorizeRequestDto {
        public Guid ApplicationId { get; set; }

        public Guid? ClientId { get; set; }

        public bool RememberMe { get; set; }

        public string RememberMeToken { get; set; }
    }
}
