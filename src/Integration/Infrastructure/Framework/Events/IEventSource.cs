/*
 * Contract for an event-sourced object identified by a Guid, with a version and a stream of
 * uncommitted events. It applies new events, either directly or as an expression, replays a
 * committed stream and fast-forwards to a given version.
 */
using System;
using System.Linq.Expressions;
using Infrastructure.Framework.Commands;

namespace Infrastructure.Framework.Events
{
    public interface IEventSource
    {
        Guid Id { get; }
        EventSourceVersion Version { get; }
        UncommittedEventStream UncommittedEvents { get; }
        void Apply(IEvent @event);
        void Apply(Expression<Action> expression);
        void ReApply(CommittedEventStream eventStream);
        void FastForward(EventSourceVersion lastVersion);
    }
}
