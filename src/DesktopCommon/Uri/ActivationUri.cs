using System;
using System.Linq;

namespace Desktop.Common.Uri
{
    /// <summary>
    /// The activation URI the client was started with (see <see cref="UriLaunchConstants"/>).
    /// A URI of another scheme, or without host and database, is not valid.
    /// </summary>
    public sealed class ActivationUri
    {
        public static readonly ActivationUri None = new ActivationUri();

        private ActivationUri()
        {
        }

        public bool IsValid { get; private set; }

        public string Host { get; private set; }

        public string Db { get; private set; }

        public string ProjectId { get; private set; }

        /// <summary>
        /// The action for the running client: the part after the project id, with its query.
        /// </summary>
        public string Path { get; private set; }

        public bool UseModernLogin { get; private set; }

        public static ActivationUri Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)
                || !System.Uri.TryCreate(text.Trim(), UriKind.Absolute, out var uri)
                || !string.Equals(uri.Scheme, UriLaunchConstants.Scheme, StringComparison.OrdinalIgnoreCase)
                || string.IsNullOrEmpty(uri.Host))
            {
                return None;
            }

            var segments = uri.AbsolutePath.Split('/', 3, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0)
            {
                return None;
            }

            var modernLogin = uri.Query.TrimStart('?')
                .Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split('=', 2))
                .Any(p => p.Length == 2
                          && string.Equals(p[0], UriLaunchConstants.LoginParameter, StringComparison.OrdinalIgnoreCase)
                          && string.Equals(System.Uri.UnescapeDataString(p[1]), UriLaunchConstants.ModernLoginValue, StringComparison.OrdinalIgnoreCase));

            return new ActivationUri
            {
                IsValid = true,
                Host = uri.Host,
                Db = System.Uri.UnescapeDataString(segments[0]),
                ProjectId = segments.Length > 1 ? System.Uri.UnescapeDataString(segments[1]) : null,
                Path = (segments.Length > 2 ? segments[2] : string.Empty) + uri.Query,
                UseModernLogin = modernLogin,
            };
        }
    }
}
