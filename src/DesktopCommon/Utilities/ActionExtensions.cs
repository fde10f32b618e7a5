using System;

namespace Desktop.Common.Utilities
{
	public static class ActionExtensions
	{
		/// <summary>
		/// Returns an action that runs <paramref name="first"/> and then <paramref name="next"/>, so
		/// work can be appended step by step to one delegate.
		/// </summary>
		public static Action Bind(this Action first, Action next)
		{
			return () => {
				first();
				next();
			};
		}
	}
}
