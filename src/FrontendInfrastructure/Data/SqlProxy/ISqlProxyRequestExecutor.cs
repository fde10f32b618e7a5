using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Data.SqlProxy;

/// <summary>
/// Sends a request to the SQL proxy and fails on an error status.
/// </summary>
public interface ISqlProxyRequestExecutor
{
    Task<T> ExecuteAsync<T>(HttpClient client, HttpRequestMessage request, CancellationToken cancellationToken = default);

    Task<HttpResponseMessage> ExecuteAsync(HttpClient client, HttpRequestMessage request, CancellationToken cancellationToken = default);
}
