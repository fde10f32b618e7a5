using System;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Notification.Messenger
{
    /// <summary>
    /// The application-wide messenger.
    /// </summary>
    public static class GlobalMessenger
    {
        public static IMessenger Instance { get; } = new Messenger();

        public static void SubscribeTo<T>(Action<T> handler) => Instance.SubscribeTo(handler);

        public static void SubscribeTo<T>(Func<T, CancellationToken, Task> handler) => Instance.SubscribeTo(handler);

        public static void UnsubscribeFrom<T>(object subscriber) => Instance.UnsubscribeFrom<T>(subscriber);

        public static void Publish<T>(T message) => Instance.Publish(message);

        public static void PublishSynchronously<T>(T message) => Instance.PublishSynchronously(message);

        public static Task PublishAsync<T>(T message, CancellationToken cancellationToken) => Instance.PublishAsync(message, cancellationToken);
    }
}
