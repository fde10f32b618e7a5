/*
 * Exposes read-only connection and credential values, a file service URL, and a maximum file size
 * in megabytes.
 */
using JetBrains.Annotations;

namespace Frontend.Infrastructure.FileServices
{
    [PublicAPI]
    public interface IFileServicePreferences
    {
        string ServerName { get; }
        string DatabaseName { get; }
        string UserName { get; }
        string Password { get; }

        string FileServiceUrl { get; }
        int FileMaxSizeInMegaByte { get; }
    }
}
