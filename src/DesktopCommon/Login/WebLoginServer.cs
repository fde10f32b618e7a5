using System.Collections.Generic;
using System.Linq;

namespace Desktop.Common.Login
{
    /// <summary>
    /// A sign-in (OIDC) server offered by the web login, with the SQL proxy that serves its
    /// projects and the database server it belongs to.
    /// </summary>
    public sealed class WebLoginServer
    {
        public string DbServer { get; set; }

        public string OidcServerUrl { get; set; }

        public string SqlProxyUrl { get; set; }

        public override string ToString() => string.IsNullOrEmpty(DbServer) ? OidcServerUrl : DbServer;

        /// <summary>
        /// The servers of the registry's list (Registry.Key.WebLoginServerList): each entry is
        /// "OIDC server URL|SQL proxy URL|database server"; entries without both URLs are skipped; without a database server the SQL proxy's host stands for it.
        /// </summary>
        public static IList<WebLoginServer> ReadAll() =>
            Registry.Registry.ReadStringArray(Registry.Registry.Key.WebLoginServerList)
                .Select(entry => entry.Split('|').Select(part => part.Trim()).ToArray())
                .Where(parts => parts.Length >= 2 && parts[0].Length > 0 && parts[1].Length > 0)
                .Select(parts => new WebLoginServer
                {
                    OidcServerUrl = parts[0],
                    SqlProxyUrl = parts[1],
                    DbServer = parts.Length > 2 ? parts[2] : System.Uri.TryCreate(parts[1], System.UriKind.Absolute, out var proxy) ? proxy.Host : parts[1]
                })
                .ToList();
    }
}
