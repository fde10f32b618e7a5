using System;

namespace Frontend.Infrastructure.Options
{
    /// <summary>
    /// Where and how to ask the OIDC server for a token. Configured is false until an address is set.
    /// </summary>
    public class OidcOptions
    {
        public Uri Address { get; set; }

        public string Scope { get; set; }

        public string GrantType { get; set; }

        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public bool Configured => Address != null;
    }
}
