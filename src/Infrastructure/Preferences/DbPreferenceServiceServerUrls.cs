namespace Infrastructure.Preferences
{
    /// <summary>
    /// The addresses of the servers the client talks to, kept as database preferences (table
    /// <c>preferences</c>); null when a preference has no value.
    /// </summary>
    public static class DbPreferenceServiceServerUrls
    {
        private const string ApiServerUrl = "api-server-url";
        private const string BimplusServerUrl = "bimplus-server-url";

        /// <summary>The API server (the report API lies under its /reports/).</summary>
        public static string GetApiServerUrl(this IDbPreferenceService service)
        {
            return service.GetPreference<string>(ApiServerUrl, null);
        }

        /// <summary>The Bimplus REST server.</summary>
        public static string GetBimplusServerUrl(this IDbPreferenceService service)
        {
            return service.GetPreference<string>(BimplusServerUrl, null);
        }
    }
}
