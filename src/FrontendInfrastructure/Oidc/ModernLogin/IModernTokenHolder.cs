using System;

namespace Frontend.Infrastructure.Oidc.ModernLogin
{
    /// <summary>
    /// Holds the token of the modern (OIDC) login and keeps it fresh.
    /// </summary>
    public interface IModernTokenHolder
    {
        bool InUse { get; }

        bool HasValidToken { get; }

        void Initialize(string accessToken, TimeSpan expiresIn, string refreshToken);

        void Deinitialize();
    }
}
