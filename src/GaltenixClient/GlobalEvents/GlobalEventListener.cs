using System.Windows;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Events;
using Frontend.Infrastructure.Notification;

namespace Galtenix.Client.GlobalEvents
{
    /// <summary>
    /// The client's own answer to events for the whole application: a link handed over by another
    /// process brings the main window to the front, where the modules show what it asks for.
    /// </summary>
    public sealed class GlobalEventListener
    {
        private readonly IMessenger messenger;
        private readonly GetMainWindow getMainWindow;

        public GlobalEventListener(IMessenger messenger, GetMainWindow getMainWindow)
        {
            this.messenger = messenger;
            this.getMainWindow = getMainWindow;
        }

        public void Subscribe()
        {
            messenger.SubscribeTo<UriActivationEvent>(OnUriActivation);
        }

        public void Unsubscribe()
        {
            messenger.UnsubscribeFrom<UriActivationEvent>(this);
        }

        private void OnUriActivation(UriActivationEvent uriActivationEvent)
        {
            var window = getMainWindow();
            window?.Dispatcher.Invoke(() =>
            {
                if (window.WindowState == WindowState.Minimized)
                {
                    window.WindowState = WindowState.Normal;
                }

                window.Activate();
            });
        }
    }
}
