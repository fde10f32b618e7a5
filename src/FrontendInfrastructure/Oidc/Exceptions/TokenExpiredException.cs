/*
 * Exception signalling that the authentication token has expired. Through
 * IUserFriendlyExitException it also carries a message meant for the user. The constructors that
 * take no message fall back to a fixed English text.
 */
using System;
using System.Runtime.Serialization;

using Infrastructure.Exceptions;

using Languages;

namespace Frontend.Infrastructure.Oidc.Exceptions
{

    [Serializable]
    public class TokenExpiredException : Exception, IUserFriendlyExitException
    {
        private const string DefaultMessage = "The authentication token has expired.";

        public TokenExpiredException()
            : base(DefaultMessage)
        {
        }

        public TokenExpiredException(string message)
            : base(message)
        {
        }

        public TokenExpiredException(Exception inner)
            : base(DefaultMessage, inner)
        {
        }

        public TokenExpiredException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected TokenExpiredException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        {
        }


        /// <summary>
        /// Resolved through Language.GetLang on each read, independent of the technical Message
        /// passed to the constructor.
        /// </summary>
        public string UserMessage => Language.GetLang("LANG_RECONNECT_NOT_SUCCSESFUL");
    }
}
