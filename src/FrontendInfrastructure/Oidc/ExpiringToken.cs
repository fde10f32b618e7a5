/*
 * Holds an access token together with the absolute time at which it stops being valid.
 */
using System;

namespace Frontend.Infrastructure.Oidc
{
    internal class ExpiringToken
    {
        public ExpiringToken(string accessToken, DateTimeOffset expiresAt)
        {
            AccessToken = accessToken;
            ExpiresAt = expiresAt;
        }

        public string AccessToken { get; }
        public DateTimeOffset ExpiresAt { get; }
    }
}
