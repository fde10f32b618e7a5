namespace Frontend.Infrastructure.Oidc.ModernLogin
{
    /// <summary>
    /// Told by the token holder when its token expires, is revived, or cannot be revived without a
    /// new login.
    /// </summary>
    public interface IModernTokenExpireEvents
    {
        void Expired();

        void Revived();

        void RequestingReauthentication();
    }
}
