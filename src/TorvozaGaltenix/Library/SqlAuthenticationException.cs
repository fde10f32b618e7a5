/*
 * Exception whose UserMessage is localized text looked up by key, so handlers of
 * IUserFriendlyExitException can show it in place of the technical message.
 */
using System;
using Infrastructure.Exceptions;
using Languages;

namespace Torvoza.Galtenix.Library
{
    public class SqlAuthenticationException : Exception, IUserFriendlyExitException
    {
        public SqlAuthenticationException(string message)
            : base(message)
        {
        }

        public SqlAuthenticationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public string UserMessage => Language.GetLang("LANG_RECONNECT_NOT_SUCCSESFUL");
    }
}
