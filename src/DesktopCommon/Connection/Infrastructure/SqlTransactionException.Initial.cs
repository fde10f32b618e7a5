/*
 * Exception for a transaction that could not be started, with UserMessage text assembled from
 * language resources for display.
 */
namespace Desktop.Common.Connection.Infrastructure {
    using global::Infrastructure.Exceptions;
    using global::Infrastructure.Extensions;
    using System;
    using System.Text;

    [Serializable]
    public class SqlTransactionException : Exception, IUserFriendlyException {
        public SqlTransactionException(string message) : base(message) {
        }

        public SqlTransactionException(string message, Exception exception) : base(message, exception) {
        }

        /// <summary>
        /// Joins three AppendLang texts with ". " and ends with '.', giving the shape "A. B. C.".
        /// </summary>
        public string UserMessage {
            get {
                var builder = new StringBuilder();
                builder.AppendLang("LANG_UNABLE_TO_START_TRANSACTION_TITLE");
                builder.Append(". ");
                builder.AppendLang("LANG_PLEASE_MAKE_SURE_THAT_YOU_ARE_CONNECTED_TO_THE_INTERNET");
                builder.Append(". ");
                builder.AppendLang("LANG_CONSIDER_CLOSING_THE_APPLICATION_AND_RETRY_AT_A_LATER_POINT");
                builder.Append('.');

                return builder.ToString();
            }
        }
    }
}
