/*
 * Carries an exception from asynchronous work to whoever handles the event.
 */
using System;

namespace Frontend.Infrastructure.Multithreading
{
	public class AsyncExceptionEvent
	{
		public Exception Exception { get; set; }
	}
}
