/*
 * Sends a prepared request through a given HttpClient and fails on an unsuccessful status, then
 * either deserializes the JSON body into a typed result or hands back the raw response.
 */
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Data.Extensions;

namespace Frontend.Infrastructure.Data.SqlProxy;

public class SqlProxyRequestExecutor : ISqlProxyRequestExecutor
{
    /// <summary>
    /// Web defaults mean camelCase property names and case-insensitive matching when reading the
    /// body.
    /// </summary>
    private readonly JsonSerializerOptions jsonSerializerOptions = new(JsonSerializerDefaults.Web);

    public async Task<T> ExecuteAsync<T>(HttpClient client, HttpRequestMessage request,
        CancellationToken cancellationToken = default)
    {
        // The response is disposed when this method returns, after the body has been fully
        // deserialized.
        using var httpResponseMessage = await client.SendAsync(request, cancellationToken).ConfigureAwait(false);

        httpResponseMessage.EnsureSuccessStatusCodeOrThrow();

        T? serverInfo = await JsonSerializer.DeserializeAsync<T>(
            await httpResponseMessage.Content.ReadAsStreamAsync(),
            jsonSerializerOptions, cancellationToken: cancellationToken);
        return serverInfo!;
    }

    public async Task<HttpResponseMessage> ExecuteAsync(HttpClient client, HttpRequestMessage request,
        CancellationToken cancellationToken = default)
    {
        // The response is returned undisposed, so the caller owns it and must dispose it.
        var response = await client.SendProperlyAsync(request, cancellationToken).ConfigureAwait(false);

        response.EnsureSuccessStatusCodeOrThrow();

        return response;
    }
}
