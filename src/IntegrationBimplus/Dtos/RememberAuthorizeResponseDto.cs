using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Integration.Bimplus.Dtos
{
    /// <summary>
    /// Extends the plain response with the fields returned when remember-me was requested.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(SnakeCaseNamingStrategy))]
    internal class RememberAuthorizeResponseDto: AuthorizeResponseDto
    {
        public bool RememberMe { get; set; }
        /// <summary>
        /// The token to renew the access_token
        /// </summary>
        public string RememberMeToken { get; set; }
        /// <summary>
        /// Default remember_me token duration
        /// </summary>
        public int RememberMeExpiresIn { get; set; }
    }
}
