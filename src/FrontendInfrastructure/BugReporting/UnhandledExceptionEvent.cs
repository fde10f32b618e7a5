/*
 * Wraps one exception as an event payload, checking it with ThrowIfNull before storing it in the
 * read-only Exception property.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Infrastructure.Extensions;

namespace Frontend.Infrastructure.BugReporting
{
    public class UnhandledExceptionEvent
    {
        public UnhandledExceptionEvent([NotNull] Exception exception)
        {
            exception.ThrowIfNull("exception");

            this.Exception = exception;
        }

        public Exception Exception { [return: NotNull] get; }
    }
}
