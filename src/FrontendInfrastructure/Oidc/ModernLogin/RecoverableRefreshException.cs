/*
 * Wraps a transport-level failure from a token refresh, which the caller may retry.
 */
using System;

namespace Frontend.Infrastructure.Oidc.ModernLogin
{
    public class RecoverableRefreshException : Exception
    {
        public RecoverableRefreshException(Exception inner) : base( "Recoverable exception during token refresh", inner)
        {
        }
    }
}
