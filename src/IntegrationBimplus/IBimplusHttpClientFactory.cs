/*
 * Creates HttpClient instances whose BaseAddress points at the configured BIM+ server.
 */
using System.Net.Http;

namespace Integration.Bimplus
{
    public interface IBimplusHttpClientFactory
    {
        HttpClient CreateClient();
    }
}
