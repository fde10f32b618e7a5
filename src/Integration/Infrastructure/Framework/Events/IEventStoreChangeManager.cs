/*
 * Contract for registering types and for passing an event store together with an event stream to
 * report changes.
 */
using System;
using Infrastructure.Framework.Sagas;

namespace Infrastructure.Framework.Events
{
    public interface IEventStoreChangeManager
    {
        void Register(Type type);
        void NotifyChanges(IEventStore eventStore, EventStream streamOfEvents);
    }
}
