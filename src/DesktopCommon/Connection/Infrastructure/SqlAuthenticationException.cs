/*
 * Exception for a failed SQL authentication that also offers, through IUserFriendlyExitException,
 * a localized reconnect-failed text for the user, kept apart from the technical Message.
 */
using Infrastructure.Exceptions;
using Languages;
using System;

namespace Desktop.Common.Connection.Infrastructure
{
    public class SqlAuthenticationException : Exception, IUserFriendlyExitException
    {
        public SqlAuthenticationException(string message) : base(message)
        {

        }

        public SqlAuthenticationException(string message, Exception innerException) : base(message, innerException)
        {

        }

        public string UserMessage => Language.GetLang("LANG_RECONNECT_NOT_SUCCSESFUL");
    }
}
