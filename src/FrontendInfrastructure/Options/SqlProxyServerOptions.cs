/*
 * Settings for reaching the SQL proxy. GetUri returns null unless SqlProxyUrl is an absolute URI,
 * and IsSqlProxyEnabled is false when no mapper instance or no URL is set.
 */
using System;

using Infrastructure.Extensions;

namespace Frontend.Infrastructure.Options
{
    public class SqlProxyServerOptions
    {
        public string SqlProxyUrl { get; set; }
        public TimeSpan? Timeout { get; set; }
        public bool EnableProtobuf { get; set; }

        public static bool IsSqlProxyEnabled() => !(SqlProxyServerOptionsMapper.Instance?.SqlProxyUrl).IsNullOrEmpty();

        public Uri GetUri()
        {
            Uri uri;

            if(Uri.TryCreate(SqlProxyUrl, UriKind.Absolute, out uri))
            {
                return uri;
            }

            return null;
        }
    }
}
