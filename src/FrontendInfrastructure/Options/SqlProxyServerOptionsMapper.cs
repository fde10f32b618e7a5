/*
 * Exposes one process-wide SqlProxyServerOptions through IOptions. SetInstance validates the URL
 * and reads the timeout and protobuf settings from the current user's registry. Value throws until
 * SetInstance has run, and ClearInstance resets it.
 */
using System;

using Frontend.Infrastructure.Registry;

using Microsoft.Extensions.Options;

namespace Frontend.Infrastructure.Options
{
    public class SqlProxyServerOptionsMapper : IOptions<SqlProxyServerOptions>
    {
        public static SqlProxyServerOptions Instance { get; private set; }

        public SqlProxyServerOptions Value => Instance ?? throw new InvalidOperationException("Not configured");

        public static void SetInstance(string sqlProxyUrl)
        {
            // The trailing slash keeps the last path segment when relative request paths are
            // combined with the base address; without it, that segment would be replaced.
            if (!Uri.TryCreate(EnsureTrailingSlash(sqlProxyUrl), UriKind.Absolute, out var uri))
            {
                throw new InvalidOperationException("SqlProxy not configured, or invalid url: '" + sqlProxyUrl + "'");
            }

            Instance = new SqlProxyServerOptions
            {
                SqlProxyUrl = uri.ToString(),
                Timeout = GetRegistrySqlProxyTimeout(),
                EnableProtobuf = GetRegistrySqlProxyEnableProtobuf()
            };
        }

        public static void ClearInstance()
        {
            Instance = null;
        }

        private static TimeSpan? GetRegistrySqlProxyTimeout()
        {
            // Defaults to -1 when unset; zero or a negative value gives null, which makes the HTTP
            // client factory fall back to 600 seconds, while 120 gives two minutes.
            int seconds = Registry.Registry.ReadInt(new Registry.Registry.Key("SqlProxyUrlTimeoutSeconds", false, "HKEY_CURRENT_USER\\Software\\galtenix"), -1);

            if (seconds > 0)
            {
                return TimeSpan.FromSeconds(seconds);
            }

            return null;
        }

        private static bool GetRegistrySqlProxyEnableProtobuf()
        {
            return Registry.Registry.ReadBooleanDefaultTrue(new Registry.Registry.Key("SqlProxyEnableProtobuf", false, "HKEY_CURRENT_USER\\Software\\galtenix"));
        }

        private static string EnsureTrailingSlash(string url)
        {
            if (!url.EndsWith("/", StringComparison.InvariantCulture))
            {
                url += "/";
            }

            return url;
        }
    }
}
