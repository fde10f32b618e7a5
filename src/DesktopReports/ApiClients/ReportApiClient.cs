using System.Net.Http;

namespace Desktop.Reports.ApiClients
{
    /// <summary>
    /// The typed HTTP client of the report API: ReportsNinjectConfiguration registers it with the
    /// base address of IReportApiConfiguration (the API server plus /reports/) and the bearer token
    /// of TokenHttpMessageHandler.
    /// </summary>
    public class ReportApiClient
    {
        private readonly HttpClient httpClient;

        public ReportApiClient(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }
    }
}
