using System;
using System.Collections.Generic;

namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// What the run has done so far: the requests handled and the events their commands raised.
    /// </summary>
    public interface ICommandExecutionContext
    {
        /// <summary>
        /// The events of type TEvent raised for handled requests of type TRequest that the
        /// predicate accepts.
        /// </summary>
        IEnumerable<TEvent> Find<TRequest, TEvent>(Func<TRequest, TEvent, bool> predicate)
            where TRequest : ICommandRequest;
    }
}
