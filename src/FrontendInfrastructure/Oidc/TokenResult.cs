/*
 * Immutable pair of an access token and how long it stays valid.
 */
using System;

namespace Frontend.Infrastructure.Oidc
{
    internal sealed class TokenResult
    {
        public TokenResult(string token, TimeSpan expiresIn)
        {
            this.Token = token;
            this.ExpiresIn = expiresIn;
        }

        public string Token { get; }

        public TimeSpan ExpiresIn { get; }
    }
}
