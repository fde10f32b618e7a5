using System;
using Infrastructure.Exceptions;

namespace Frontend.Infrastructure.DotNet {
	/// <summary>
	/// Runs a call that comes in from outside the .NET side of the add-in (the native host or another
	/// process) so that no exception goes back across: a failure becomes false and a message.
	/// </summary>
	public static class DotNetDispatcher {
		/// <summary>
		/// True when the action ran through. Otherwise false, with the message for the user: the
		/// text of a galteNix error or of a user-friendly one, else the exception's own message.
		/// </summary>
		public static bool ExecuteSafely(Action action, out string errMsg) {
			try {
				action();
				errMsg = null;
				return true;
			} catch (Exception exception) {
				errMsg = exception is IUserFriendlyException userFriendly ? userFriendly.UserMessage : exception.Message;
				return false;
			}
		}
	}
}
