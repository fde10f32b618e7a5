/*
 * Raised when fetching a password-based token fails, either at discovery or at the token endpoint,
 * with any underlying exception kept as the inner exception.
 */
using System;

namespace Frontend.Infrastructure.Oidc
{
    public sealed class PasswordTokenException : Exception
    {
        public PasswordTokenException()
        {
        }

        public PasswordTokenException(string message) : base(message)
        {
        }

        public PasswordTokenException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
