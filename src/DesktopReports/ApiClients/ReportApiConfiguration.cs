/*
 * Builds the report API address once, in the constructor, by combining the API server URL from the
 * preference service with the reports route. Address stays null when the service is missing, when
 * the URL is empty, or when the URL cannot be parsed.
 */
using Infrastructure.Preferences;
using System;

namespace Desktop.Reports.ApiClients
{
    public class ReportApiConfiguration : IReportApiConfiguration
    {
        private const string ReportApiRoutePart = "/reports/";

        public ReportApiConfiguration(IDbPreferenceService preferenceService)
        {
            Init(preferenceService);
        }

        public Uri Address { get; private set; }

        private void Init(IDbPreferenceService preferenceService)
        {
            Address = null;

            var apiAddress = preferenceService?.GetApiServerUrl();
            if (string.IsNullOrEmpty(apiAddress))
            {
                return;
            }

            try
            {
                // The route starts with a slash, so it replaces the base path instead of being
                // appended to it. For example, a base with path /api ends up with path /reports/.
                Address = new Uri(new Uri(apiAddress), ReportApiRoutePart);
            }
            catch (UriFormatException)
            {
                // ignore faulty address
            }
        }
    }
}
