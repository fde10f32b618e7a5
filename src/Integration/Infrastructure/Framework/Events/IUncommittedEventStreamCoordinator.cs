/*
 * Single-method contract that commits a stream of uncommitted events.
 */
using Infrastructure.Framework.Sagas;

namespace Infrastructure.Framework.Events
{
    public interface IUncommittedEventStreamCoordinator
    {
        void Commit(UncommittedEventStream eventStream);
    }
}
