/*
 * Thrown by CSQLQuery when a lost connection cannot be restored. The original failure is its inner
 * exception, and UserMessage returns localized text looked up by key.
 */
using System;
using Frontend.Infrastructure;
using Infrastructure.Exceptions;
using Languages;

namespace Torvoza.Galtenix.Library
{
    [Serializable]
    public class SqlDisconnectException : GaltenixException, IUserFriendlyExitException
    {
        public SqlDisconnectException(string message)
            : base(message)
        {
        }
        
        public SqlDisconnectException(string message, Exception exception)
            : base(message, exception)
        {
        }

        public string UserMessage => Language.GetLang("LANG_YOU_WHERE_DISCONNECTED_FROM_THE_SERVER");
    }
}
