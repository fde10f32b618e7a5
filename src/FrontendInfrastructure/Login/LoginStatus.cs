namespace Frontend.Infrastructure.Login
{
    public sealed class LoginStatus : ILoginStatus
    {
        public bool IsLoggedIn { get; set; }
    }
}
