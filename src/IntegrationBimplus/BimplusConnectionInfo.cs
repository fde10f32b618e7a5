namespace Integration.Bimplus
{
    using System;

    /// <summary>
    /// The info required to connect to bimplus
    /// </summary>
    public class BimplusConnectionInfo : BimplusRememberMe
    {
        /// <summary>
        /// Gets or sets the type of the token.
        /// </summary>
        /// <value>
        /// The type of the token.
        /// </value>
        public string TokenType { get; set; }

        /// <summary>
        /// Gets or sets the token.
        /// </summary>
        /// <value>
        /// The token.
        /// </value>
        public string Token { get; set; }

        /// <summary>
        /// Expiry of the access token itself, as distinct from ReconnectTokenExpiresUtc inherited
        /// from the base class.
        /// </summary>
        public DateTimeOffset TokenExpiresUtc { get; set; }
    }
}
