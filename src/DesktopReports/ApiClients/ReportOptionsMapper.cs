/*
 * Builds report options from the preference service by joining the API server URL with the reports
 * path, and returns unconfigured options when the service or URL is null or the URL is malformed.
 */
using System;
using Frontend.Infrastructure.Options;
using Infrastructure.Preferences;

namespace Desktop.Reports.ApiClients
{
    class ReportOptionsMapper : IPreferencesMapper<ReportOptions>
    {
        private const string Path = "/reports/";

        public ReportOptions ToOptions(IDbPreferenceService service)
        {
            var apiServerUrl = service?.GetApiServerUrl();
            if (apiServerUrl == null)
                return new ReportOptions();

            try
            {
                return new ReportOptions { Address = new Uri(new Uri(apiServerUrl), Path) };
            }
            catch (UriFormatException)
            {
                return new ReportOptions();
            }
        }
    }
}
