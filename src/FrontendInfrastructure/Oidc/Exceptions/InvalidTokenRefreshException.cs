/*
 * Raised when the token endpoint returns an error during refresh. It wraps the response's
 * exception and supplies a localized "reconnect not successful" message for users.
 */
using System;

using Infrastructure.Exceptions;

namespace Frontend.Infrastructure.Oidc.Exceptions
{
    [Serializable]
    public class InvalidTokenRefreshException : Exception, IUserFriendlyExitException
    {
        public InvalidTokenRefreshException(Exception inner) : base("Invalid token refresh response", inner)
        { }

        public string UserMessage => Languages.Language.GetLang("LANG_RECONNECT_NOT_SUCCSESFUL");
    }
}
