/*
 * Reads the login response using snake-case names such as access_token and expires_in. ExpiresIn
 * stays zero if the field is missing.
 */
namespace Integration.Bimplus.Http.Dtos {
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    [JsonObject(NamingStrategyType = typeof(SnakeCaseNamingStrategy))]
    internal class AuthorizeResponseDto {
        public String AccessToken { get; set; }

        public Int32 ExpiresIn { get; set; }

        public Guid ClientId { get; set; }

        public String TokenType { get; set; }
    }
}
