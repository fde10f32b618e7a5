/*
 * Outcome of running a command: a success flag and a sequence of events, plus an exception and an
 * error description.
 */
using System;
using System.Collections.Generic;
using Integration.Concepts.Infrastructure.Events;

namespace Integration.Concepts.Infrastructure.Commands
{
    public interface ICommandExecutionResult
    {
        bool IsSuccessful { get; }

        IEnumerable<IEvent> Events { get; }

        Exception Exception { get; }

        string ErrorDescription { get; }
    }
}
