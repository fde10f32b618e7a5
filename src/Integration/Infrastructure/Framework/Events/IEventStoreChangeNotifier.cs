/*
 * Single-method contract that is notified with an event store and an event stream.
 */
using Infrastructure.Framework.Sagas;

namespace Infrastructure.Framework.Events
{
    public interface IEventStoreChangeNotifier
    {
        void Notify(IEventStore eventStore, EventStream streamOfEvents);
    }
}
