/*
 * Token reply of the authorize endpoint, read with snake-case names such as access_token.
 * ExpiresIn is a lifetime in seconds that the authorizer adds to the current UTC time.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace Integration.Bimplus.Dtos
{
    [JsonObject(NamingStrategyType = typeof(SnakeCaseNamingStrategy))]
    internal class AuthorizeResponseDto
    {
        public string AccessToken { get; set; }
        public int ExpiresIn { get; set; }
        public Guid ClientId { get; set; }
        public string TokenType { get; set; }
    }
}
