/*
 * JSON payload carrying the proxy server's version string.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Frontend.Infrastructure.Data.SqlProxy.Dtos;

[JsonObject]
public sealed class SqlExecuteServerInfoDto
{
    public string Version { get; [param: AllowNull] set; }
}
