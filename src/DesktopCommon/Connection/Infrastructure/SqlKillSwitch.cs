/*
 * Process-wide flag that SqlExecuter turns on while routing through the SQL proxy. While it is on,
 * ThrowIfEnabled throws InvalidOperationException.
 */
using System;

namespace Desktop.Common.Connection.Infrastructure
{
	public static class SqlKillSwitch
	{
		public static bool IsEnabled { get; private set; }

		internal static void SetKillSwitch(bool enabled = true)
		{
			IsEnabled = enabled;
		}

		internal static void ThrowIfEnabled()
		{
			if (!IsEnabled)
			{
				return;
			}
			throw new InvalidOperationException("Legacy SQLQuery not to be used after switching to SqlProxy.");
		}
	}
}
