/*
 * Exception that gives users a three-sentence localized message in place of its technical one.
 */
using System;
using System.Text;
using Infrastructure.Exceptions;
using Infrastructure.Extensions;

namespace Torvoza.Galtenix.Library
{
    [Serializable]
    public class SqlTransactionException : Exception, IUserFriendlyException
    {
        public SqlTransactionException(string message)
            : base(message)
        {
        }
        public SqlTransactionException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Appends three localized texts by key, separated by ". " and closed with "."; for texts
        /// A, B and C the result reads "A. B. C."
        /// </summary>
        public string UserMessage
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendLang("LANG_UNABLE_TO_START_TRANSACTION_TITLE");
                sb.Append(". ");
                sb.AppendLang("LANG_PLEASE_MAKE_SURE_THAT_YOU_ARE_CONNECTED_TO_THE_INTERNET");
                sb.Append(". ");
                sb.AppendLang("LANG_CONSIDER_CLOSING_THE_APPLICATION_AND_RETRY_AT_A_LATER_POINT");
                sb.Append('.');

                return sb.ToString();
            }
        }
    }
}
