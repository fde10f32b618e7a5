/*
 * Contract over event subscriptions that lists all of them or only the available ones. It
 * processes one event or a sequence of events, either for a named subscription or without naming
 * one.
 */
using System.Collections.Generic;

namespace Infrastructure.Framework.Events
{
    public interface IEventSubscriptionManager
    {
        IEnumerable<EventSubscription> GetAllSubscriptions();
        IEnumerable<EventSubscription> GetAvailableSubscriptions();
        void Process(EventSubscription subscription, IEnumerable<IEvent> events);
        void Process(EventSubscription subscription, IEvent @event);
        void Process(IEnumerable<IEvent> events);
        void Process(IEvent @event);
    }
}
