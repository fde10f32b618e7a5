/*
 * Holds saved remember-me state that lets TokenProvider.SetConnectionInfo seed the token cache for
 * Server without a password login.
 */
using System;

namespace Integration.Bimplus.ConfigSettings
{
    public class BimplusReconnectInfo
    {
        public string Server { get; set; }
        public string ReconnectToken { get; set; }
        public DateTimeOffset ReconnectTokenExpiresUtc { get; set; }
        public Guid? ClientId { get; set; }
    }
}
