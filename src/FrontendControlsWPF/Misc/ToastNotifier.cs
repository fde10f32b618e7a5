/*
 * Provides one application-wide notifier that shows toasts over the main window through the
 * ToastNotifications library. It is built on first use of the static property.
 */
using System;
using Frontend.Infrastructure;
using ToastNotifications;
using ToastNotifications.Core;
using ToastNotifications.Lifetime;
using ToastNotifications.Messages;
using ToastNotifications.Position;

namespace Frontend.Controls.WPF.Misc
{
	/// <summary>
	/// Toast Notifier which shows overlay notifications on top of the window.
	/// </summary>
	public sealed class ToastNotifier
	{
		/// <summary>
		/// Lazy&lt;T&gt; uses thread-safe creation by default, so concurrent first calls still
		/// build only one notifier.
		/// </summary>
		private static readonly Lazy<INotifier> LazyInstance = new(() => new NotifierImpl());

		public static INotifier GlobalNotifier => LazyInstance.Value;

		/// <summary>
		/// Lightweight implementation of toast notifier package.
		/// </summary>
		private sealed class NotifierImpl : INotifier
		{
			private readonly Notifier notifier;

			public NotifierImpl()
			{
				// Toasts are offset 10 horizontally and 50 vertically from the main window's
				// top-right corner. Each lasts 3 seconds, at most 5 are kept at once, and they run
				// on the client application's dispatcher.
				notifier = new Notifier(cfg =>
				{
					System.Windows.Window? mainWindow = GaltenixClient.Current.MainWindow;

					cfg.PositionProvider = new WindowPositionProvider(
						parentWindow: mainWindow,
						corner: Corner.TopRight,
						offsetX: 10,
						offsetY: 50);

					cfg.LifetimeSupervisor = new TimeAndCountBasedLifetimeSupervisor(
						notificationLifetime: TimeSpan.FromSeconds(3),
						maximumNotificationCount: MaximumNotificationCount.FromCount(5));

					cfg.Dispatcher = GaltenixClient.Current.Dispatcher;
				});
			}

			public void NotifyInformation(string text) => notifier.ShowInformation(text);

			public void NotifyWarning(string text) => notifier.ShowWarning(text);

			public void NotifySuccess(string text) => notifier.ShowSuccess(text);

			public void NotifyError(string text) => notifier.ShowError(text);
		}
	}
}
