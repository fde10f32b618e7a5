using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Controls.WPF
{
    /// <summary>
    /// Opens an address with the program the system has for it (a web address in the browser).
    /// </summary>
    public static class UriHandler
    {
        public static Task LaunchUriAsync(Uri uri, CancellationToken cancellationToken = default)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));

            return Task.Run(() =>
            {
                using (Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true }))
                {
                }
            }, cancellationToken);
        }
    }
}
