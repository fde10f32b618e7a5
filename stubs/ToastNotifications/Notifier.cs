// Stands in for ToastNotifications.Notifier (no registry serves it here): shows short messages as
// small borderless WPF windows placed by the position provider and closed by the lifetime supervisor.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ToastNotifications.Core;

namespace ToastNotifications
{
    public class Notifier : IDisposable
    {
        private const double Spacing = 6;
        private readonly NotifierConfiguration configuration = new NotifierConfiguration();
        private readonly List<Window> toasts = new List<Window>();

        public Notifier(Action<NotifierConfiguration> configureAction)
        {
            configureAction?.Invoke(configuration);
            configuration.Dispatcher ??= Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Shows the text on the configured dispatcher, so it may be called from any thread.
        /// </summary>
        public void Notify(string message, Color background)
        {
            configuration.Dispatcher.BeginInvoke(new Action(() => ShowToast(message, background)));
        }

        private void ShowToast(string message, Color background)
        {
            var toast = new Window
            {
                WindowStyle = WindowStyle.None,
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                ShowInTaskbar = false,
                ShowActivated = false,
                Topmost = true,
                ResizeMode = ResizeMode.NoResize,
                SizeToContent = SizeToContent.Height,
                Width = 300,
                Content = new Border
                {
                    Background = new SolidColorBrush(background),
                    CornerRadius = new CornerRadius(3),
                    Padding = new Thickness(12, 8, 12, 8),
                    Child = new TextBlock { Text = message, Foreground = Brushes.White, TextWrapping = TextWrapping.Wrap }
                }
            };
            var owner = configuration.PositionProvider?.ParentWindow;
            if (owner != null && owner.IsVisible) toast.Owner = owner;
            toast.MouseLeftButtonUp += (sender, args) => Close(toast);

            toasts.Add(toast);
            var maximum = configuration.LifetimeSupervisor?.MaximumNotificationCount ?? int.MaxValue;
            while (toasts.Count > maximum)
            {
                Close(toasts[0]);
            }

            toast.Show();
            Arrange();

            var lifetime = configuration.LifetimeSupervisor?.NotificationLifetime ?? TimeSpan.FromSeconds(5);
            var timer = new DispatcherTimer(lifetime, DispatcherPriority.Normal, (sender, args) =>
            {
                ((DispatcherTimer)sender).Stop();
                Close(toast);
            }, configuration.Dispatcher);
            timer.Start();
        }

        private void Close(Window toast)
        {
            if (!toasts.Remove(toast)) return;
            toast.Close();
            Arrange();
        }

        private void Arrange()
        {
            for (var i = 0; i < toasts.Count; i++)
            {
                var toast = toasts[i];
                var size = new Size(toast.ActualWidth > 0 ? toast.ActualWidth : toast.Width, toast.ActualHeight);
                var position = configuration.PositionProvider?.GetPosition(size, toasts.Count - 1 - i, Spacing)
                               ?? new Point(SystemParameters.WorkArea.Right - size.Width, SystemParameters.WorkArea.Top);
                toast.Left = position.X;
                toast.Top = position.Y;
            }
        }

        public void Dispose()
        {
            configuration.Dispatcher.Invoke(() =>
            {
                foreach (var toast in toasts.ToArray()) Close(toast);
            });
        }
    }
}

namespace ToastNotifications.Messages
{
    public static class NotifierExtensions
    {
        public static void ShowInformation(this Notifier notifier, string message) => notifier.Notify(message, Color.FromRgb(0x1E, 0x88, 0xE5));

        public static void ShowSuccess(this Notifier notifier, string message) => notifier.Notify(message, Color.FromRgb(0x43, 0xA0, 0x47));

        public static void ShowWarning(this Notifier notifier, string message) => notifier.Notify(message, Color.FromRgb(0xF5, 0x7C, 0x00));

        public static void ShowError(this Notifier notifier, string message) => notifier.Notify(message, Color.FromRgb(0xE5, 0x39, 0x35));
    }
}
