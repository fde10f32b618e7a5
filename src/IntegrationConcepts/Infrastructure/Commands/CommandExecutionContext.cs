using System;
using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Infrastructure.Events;

namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// The requests a run has handled, in order, with the events their commands raised.
    /// </summary>
    public class CommandExecutionContext : ICommandExecutionContext
    {
        private readonly List<(ICommandRequest Request, IReadOnlyList<IEvent> Events)> handled = new List<(ICommandRequest, IReadOnlyList<IEvent>)>();

        public void Record(ICommandRequest request, IEnumerable<IEvent> events)
        {
            handled.Add((request, (events ?? Enumerable.Empty<IEvent>()).ToList()));
        }

        public IEnumerable<TEvent> Find<TRequest, TEvent>(Func<TRequest, TEvent, bool> predicate)
            where TRequest : ICommandRequest
        {
            return handled
                .Where(entry => entry.Request is TRequest)
                .SelectMany(entry => entry.Events.OfType<TEvent>().Select(e => (Request: (TRequest)entry.Request, Event: e)))
                .Where(pair => predicate(pair.Request, pair.Event))
                .Select(pair => pair.Event)
                .ToList();
        }
    }
}
