/*
 * Holds the credentials that TokenProvider.LoginAsync sends in the password login.
 */
namespace Integration.Bimplus.ConfigSettings
{
    public class BimplusLogin
    {
        public string UserId { get; set; }
        public string Password { get; set; }
    }
}
