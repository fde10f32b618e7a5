/*
 * Thrown when the server connection is lost or cannot be reopened. The technical message and inner
 * exception stay available, while UserMessage gives localized text for the user.
 */
using Frontend.Infrastructure;
using Infrastructure.Exceptions;
using Languages;
using System;

namespace Desktop.Common.Connection.Infrastructure
{
	[Serializable]
	public class SqlDisconnectException : GaltenixException, IUserFriendlyExitException
	{
		public SqlDisconnectException(string message) : base(message)
		{
		}

		public SqlDisconnectException(string message, Exception exception) : base(message, exception)
		{
		}

		public string UserMessage => Language.GetLang("LANG_YOU_WHERE_DISCONNECTED_FROM_THE_SERVER");
	}
}
