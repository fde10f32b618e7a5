/*
 * Carries a file client's settings: MessagePack options, server URL, database name, and async
 * callbacks that yield an access token and connection id.
 */
using System;
using System.Threading.Tasks;
using MessagePack;

namespace DesktopBackend.ClientModels;

public class FileClientOptions
{
    /// <summary>
    /// Every required member must be set in the object initializer, or the code does not compile.
    /// </summary>
    public required MessagePackSerializerOptions MessagePackOptions { get; set; }
    public required string ServerUrl { get; set; }
    public required Func<Task<string>> AccessTokenProvider { get; set; }
    public required Func<Task<string>> ConnectionIdProvider { get; set; }
    public required string Database { get; set; }
}
