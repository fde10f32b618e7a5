using System.Diagnostics;
using System.Reflection;

namespace Frontend.Infrastructure.Notification;

public abstract class WeakEventBase
{
	public abstract int NumberOfSubscribers { get; }

	/// <summary>
	/// Calls are compiled out of non-DEBUG builds, so arguments are not evaluated there.
	/// </summary>
	[Conditional("DEBUG")]
	protected void LogLostMethodCall(MethodInfo methodLost)
	{
	}
}
