namespace Frontend.Infrastructure.Login
{
    /// <summary>
    /// Whether the host application is logged in, as the login provider last set it.
    /// </summary>
    public interface ILoginStatus
    {
        bool IsLoggedIn { get; set; }
    }
}
