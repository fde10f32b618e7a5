using System.Runtime.CompilerServices;
using Frontend.Infrastructure.Notification;
using Xunit;
using MessengerImpl = Frontend.Infrastructure.Notification.Messenger;

namespace Galtenix.Tests.FrontendInfrastructure;

public class MessengerTests
{
    private class BaseMessage { }

    private sealed class DerivedMessage : BaseMessage { }

    private sealed class Subscriber
    {
        public readonly List<object> Received = new();

        public void OnBase(BaseMessage m) => Received.Add(m);

        public void OnDerived(DerivedMessage m) => Received.Add(m);

        public async Task OnDerivedAsync(DerivedMessage m, CancellationToken ct)
        {
            await Task.Yield();
            Received.Add("async");
        }
    }

    [Fact]
    public async Task Publish_reaches_the_subscribers_of_the_type_and_its_base_types_until_they_unsubscribe()
    {
        IMessenger messenger = new MessengerImpl();
        var subscriber = new Subscriber();
        messenger.SubscribeTo<BaseMessage>(subscriber.OnBase);
        messenger.SubscribeTo<DerivedMessage>(subscriber.OnDerived);
        messenger.SubscribeTo<DerivedMessage>(subscriber.OnDerivedAsync);

        var message = new DerivedMessage();
        await messenger.PublishAsync(message, CancellationToken.None);
        messenger.Publish(new BaseMessage());
        Assert.Equal(4, subscriber.Received.Count);
        Assert.Equal(new object[] { message, message, "async" }, subscriber.Received.Take(3));

        messenger.UnsubscribeFrom<DerivedMessage>(subscriber);
        messenger.PublishSynchronously(new DerivedMessage());
        Assert.Equal(5, subscriber.Received.Count); // only the base-type subscription is left
    }

    [Fact]
    public void A_collected_subscriber_is_dropped()
    {
        var messenger = new MessengerImpl();
        Subscribe(messenger);
        GC.Collect();
        GC.WaitForPendingFinalizers();

        messenger.Publish(new BaseMessage());
        Assert.Equal(0, messenger.NumberOfSubscribers);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void Subscribe(MessengerImpl messenger) => messenger.SubscribeTo<BaseMessage>(new Subscriber().OnBase);

    [Fact]
    public async Task Weak_events_call_their_handlers_and_forget_removed_ones()
    {
        var subscriber = new Subscriber();
        var weakEvent = new WeakEvent<BaseMessage>();
        weakEvent += subscriber.OnBase;
        var message = new BaseMessage();
        weakEvent.Fire(message);
        weakEvent -= subscriber.OnBase;
        weakEvent.Fire(message);
        Assert.Single(subscriber.Received);

        var asyncEvent = new AsyncWeakEvent<DerivedMessage>();
        asyncEvent += subscriber.OnDerivedAsync;
        asyncEvent += subscriber.OnDerived;
        await asyncEvent.FireAsync(new DerivedMessage());
        Assert.Equal("async", subscriber.Received[1]);
        Assert.Equal(3, subscriber.Received.Count);
    }
}
