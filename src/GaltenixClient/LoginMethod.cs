namespace Galtenix.Client
{
    /// <summary>
    /// Legacy: user name and password against the database server. Modern: the web (OIDC) sign-in,
    /// then the SQL proxy.
    /// </summary>
    public enum LoginMethod
    {
        Legacy,
        Modern,
    }
}
