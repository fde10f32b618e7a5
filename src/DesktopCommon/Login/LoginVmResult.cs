/*
 * Returns the login data and the SQL proxy address from a login.
 */
namespace Desktop.Common.Login
{
    public sealed class LoginVmResult
    {
        public ILoginData LoginData { get; set; }
        public string SqlProxyUrl { get; set; }
    }
}
