/*
 * Signals a refused token refresh that only a new user authentication can resolve.
 */
using System;

namespace Frontend.Infrastructure.Oidc.ModernLogin
{
    public class UnrecoverableRefreshException : Exception
    {
        public UnrecoverableRefreshException() : base("Unrecoverable exception during token refresh, re-authentication required")
        {
        }
    }
}
