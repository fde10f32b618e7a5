namespace Desktop.Common.Uri
{
    /// <summary>
    /// The URI scheme under which the client is registered. An activation URI reads
    /// galtenix://{host}/{database}/{project id}/{action}: the database server and database to log
    /// in to, the project whose running client takes the action, and the action itself (its path and
    /// query). The query parameter login=modern asks for the OIDC login.
    /// </summary>
    public static class UriLaunchConstants
    {
        public const string Scheme = "galtenix";

        public const string BaseUri = Scheme + "://";

        public const string LoginParameter = "login";

        public const string ModernLoginValue = "modern";
    }
}
