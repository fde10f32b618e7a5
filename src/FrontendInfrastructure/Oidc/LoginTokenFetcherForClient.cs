/*
 * Static holder for a token handed in by the client. SetToken replaces any previous token, and
 * LoginTokenFetcher reads it.
 */
using System;

namespace Frontend.Infrastructure.Oidc
{
    public static class LoginTokenFetcherForClient
    {
        internal static TokenResult Instance { get; private set; }

        public static void SetToken(string token, TimeSpan expiresIn)
        {
            Instance = new TokenResult(token, expiresIn);
        }
    }
}
