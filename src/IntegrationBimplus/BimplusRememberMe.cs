using System;

namespace Integration.Bimplus
{
    /// <summary>
    /// State kept between sessions so a user can reconnect without the password. ClientId is null
    /// when the service returns none.
    /// </summary>
    public class BimplusRememberMe
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }

        /// <summary>
        /// Taken from the login input, not from the service response.
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the remember me.
        /// </summary>
        /// <value>
        /// The remember me.
        /// </value>
        public string ReconnectToken { get; set; }

        /// <summary>
        /// After this time ReconnectAsync cannot be expected to succeed.
        /// </summary>
        public DateTimeOffset ReconnectTokenExpiresUtc { get; set; }

        /// <summary>
        /// Gets or sets the client identifier as defined by bimplus.
        /// </summary>
        public Guid? ClientId { get; set; }
    }
}
