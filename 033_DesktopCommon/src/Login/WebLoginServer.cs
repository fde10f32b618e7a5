namespace Desktop.Common.Login
{
    /// <summary>
    /// A sign-in (OIDC) server offered by the web login, with the database server it belongs to.
    /// </summary>
    public sealed class WebLoginServer
    {
        public string DbServer { get; set; }
    }
}
