using System;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Notification
{
    /// <summary>
    /// Delivers messages to the subscribers of their type (or of a base type), without keeping the
    /// subscribers alive.
    /// </summary>
    public interface IMessenger
    {
        void SubscribeTo<T>(Action<T> handler);

        void SubscribeTo<T>(Func<T, CancellationToken, Task> handler);

        /// <summary>
        /// Removes every subscription of <paramref name="subscriber"/> to messages of type T.
        /// </summary>
        void UnsubscribeFrom<T>(object subscriber);

        /// <summary>
        /// Calls the handlers; asynchronous handlers are started and not awaited.
        /// </summary>
        void Publish<T>(T message);

        /// <summary>
        /// Calls the handlers and blocks until asynchronous handlers have finished.
        /// </summary>
        void PublishSynchronously<T>(T message);

        Task PublishAsync<T>(T message, CancellationToken cancellationToken);
    }
}
