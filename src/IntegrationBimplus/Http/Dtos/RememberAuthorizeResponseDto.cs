/*
 * Login response that also carries the remember-me fields, read as remember_me, remember_me_token
 * and remember_me_expires_in through snake-case naming.
 */
namespace Integration.Bimplus.Http.Dtos {
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    [JsonObject(NamingStrategyType = typeof(SnakeCaseNamingStrategy))]
    internal class RememberAuthorizeResponseDto : AuthorizeResponseDto {
        public bool RememberMe { get; set; }

        public String RememberMeToken { get; set; }

        public Int32 RememberMeExpiresIn { get; set; }
    }
}
