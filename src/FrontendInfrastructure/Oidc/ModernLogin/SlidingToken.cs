/*
 * Token set whose expiry is fixed from local time at construction. ExpiresIn(within) becomes true
 * once now plus within reaches ExpiresAt, so Expired already holds at the exact expiry instant.
 */
using System;

namespace Frontend.Infrastructure.Oidc.ModernLogin
{
    internal sealed class SlidingToken
    {
        public SlidingToken(string accessToken, TimeSpan expiresIn, string refreshToken)
        {
            this.AccessToken = accessToken;
            this.ExpiresAt = DateTime.Now + expiresIn;
            this.RefreshToken = refreshToken;
        }

        public string AccessToken { get; }
        public DateTime ExpiresAt { get; }
        public string RefreshToken { get; }

        public bool Expired => this.ExpiresIn(TimeSpan.Zero);

        public bool ExpiresIn(TimeSpan within)
        {
            return DateTime.Now + within >= this.ExpiresAt;
        }
    }
}
