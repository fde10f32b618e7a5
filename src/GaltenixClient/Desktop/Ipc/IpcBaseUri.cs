namespace Desktop.Ipc
{
    /// <summary>
    /// Names of the named pipes over which a running client takes requests from other processes.
    /// </summary>
    public static class IpcBaseUri
    {
        private const string DesktopEndpointPrefix = "galteNix.Desktop";

        /// <summary>
        /// One pipe a project: server, database and project id make the name, so instances open on
        /// different projects listen on separate pipes. Host names are not case-sensitive, database
        /// names are. A pipe name may hold no path separator.
        /// </summary>
        public static string CreateDesktopEndpointName(string serverName, string databaseName, string projectId)
        {
            var name = string.Join(".", DesktopEndpointPrefix, serverName?.ToLowerInvariant(), databaseName, projectId);
            return name.Replace('\\', '_').Replace('/', '_');
        }
    }
}
