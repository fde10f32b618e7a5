using System.Net.Http;
using System.Threading.Tasks;

namespace Integration.Bimplus
{
    /// <summary>
    /// Callers get a ready-to-use client and never handle tokens themselves.
    /// </summary>
    public interface IBimplusHttpClientHandler
    {
        /// <summary>
        /// Returns an HTTP client with configured Bearer Authentication header
        /// </summary>
        Task<HttpClient> GetHttpClientAsync();
    }
}
