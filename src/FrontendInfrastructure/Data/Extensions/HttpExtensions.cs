using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Data.Exceptions;

namespace Frontend.Infrastructure.Data.Extensions;

public static class HttpExtensions
{
    /// <summary>
    /// The object as JSON text.
    /// </summary>
    public static async Task<string> SerializeAsync(this object value, JsonSerializerOptions options, CancellationToken cancellationToken = default)
    {
        using var stream = new MemoryStream();
        await JsonSerializer.SerializeAsync(stream, value, value.GetType(), options, cancellationToken).ConfigureAwait(false);
        stream.Position = 0;
        using var reader = new StreamReader(stream);
        return await reader.ReadToEndAsync(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Sends the request and returns as soon as the response headers are read, so the body can be
    /// streamed.
    /// </summary>
    public static Task<HttpResponseMessage> SendProperlyAsync(this HttpClient client, HttpRequestMessage request, CancellationToken cancellationToken = default)
    {
        return client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
    }

    /// <summary>
    /// Throws an HttpRequestException for an error status; its message holds the status and the
    /// response body, and its Data the status code.
    /// </summary>
    public static void EnsureSuccessStatusCodeOrThrow(this HttpResponseMessage response)
    {
        if (response.IsSuccessStatusCode)
            return;

        var body = response.Content?.ReadAsStringAsync().GetAwaiter().GetResult();
        var exception = new HttpRequestException(
            $"Response status code does not indicate success: {(int) response.StatusCode} ({response.ReasonPhrase}). {body}",
            null,
            response.StatusCode);
        exception.Data[HttpRequestExceptionDataKeys.HttpStatusCode] = response.StatusCode;
        throw exception;
    }
}
