/*
 * Provides one process-wide INotifier that shows messages as toast popups over the client's main
 * window. The implementation is private and is created lazily on the first read of GlobalNotifier.
 * The main window and dispatcher it captures must therefore already exist at that point. Each
 * Notify method passes its text straight to the matching toast call.
 */
using System;

using ToastNotifications;
using ToastNotifications.Messages;
using ToastNotifications.Position;

namespace Frontend.Infrastructure.Notification
{
    public sealed class ToastNotifier
    {
        public static INotifier GlobalNotifier => LazyInstance.Value;

        /// <summary>
        /// Lazy&lt;T&gt; with default settings builds the notifier at most once, even if several
        /// threads read GlobalNotifier at the same time.
        /// </summary>
        private static readonly Lazy<INotifier> LazyInstance = new Lazy<INotifier>(() => new NotifierImpl());

        private sealed class NotifierImpl : INotifier
        {
            private readonly Notifier notifier;

            public NotifierImpl()
            {
                this.notifier = new Notifier(cfg =>
                {
                    // Toast appears on the client window location
                    cfg.PositionProvider = new WindowPositionProvider(
                        parentWindow: GaltenixClient.Current.MainWindow,
                        corner: ToastNotifications.Position.Corner.TopRight,
                        offsetX: 10,
                        offsetY: 50
                    );

                    // Each toast closes after three seconds, and no more than five are kept at
                    // once.
                    cfg.LifetimeSupervisor = new ToastNotifications.Lifetime.TimeAndCountBasedLifetimeSupervisor(
                            notificationLifetime: TimeSpan.FromSeconds(3),
                            maximumNotificationCount: ToastNotifications.Lifetime.MaximumNotificationCount.FromCount(5)
                    );

                    cfg.Dispatcher = GaltenixClient.Current.Dispatcher;
                });
            }

            public void NotifyInformation(string text)
            {
                this.notifier.ShowInformation(text);
            }

            public void NotifyWarning(string text)
            {
                this.notifier.ShowWarning(text);
            }

            public void NotifySuccess(string text)
            {
                this.notifier.ShowSuccess(text);
            }

            public void NotifyError(string text)
            {
                this.notifier.ShowError(text);
            }
        }
    }
}
