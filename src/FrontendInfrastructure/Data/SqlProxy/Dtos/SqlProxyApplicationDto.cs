/*
 * Base JSON payload naming the calling application; query payloads extend it.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Frontend.Infrastructure.Data.SqlProxy.Dtos;

[JsonObject]
public class SqlProxyApplicationDto
{
    public string ApplicationName { get; [param: AllowNull] set; }
}
