// Stands in for the configuration types of ToastNotifications (no registry serves it here):
// where toasts go, how long they live, and on which dispatcher they are shown.
using System;
using System.Windows;
using System.Windows.Threading;
using ToastNotifications.Lifetime;
using ToastNotifications.Position;

namespace ToastNotifications.Core
{
    public class NotifierConfiguration
    {
        public IPositionProvider PositionProvider { get; set; }

        public INotificationsLifetimeSupervisor LifetimeSupervisor { get; set; }

        public Dispatcher Dispatcher { get; set; }
    }
}

namespace ToastNotifications.Position
{
    public enum Corner
    {
        TopRight,
        TopLeft,
        BottomRight,
        BottomLeft
    }

    public interface IPositionProvider
    {
        Window ParentWindow { get; }

        /// <summary>
        /// Screen position of a toast of the given size that has the given number of toasts before it.
        /// </summary>
        Point GetPosition(Size toastSize, int index, double spacing);
    }

    /// <summary>
    /// Places toasts in a corner of a window, offset from its edges, stacked away from the corner.
    /// </summary>
    public class WindowPositionProvider : IPositionProvider
    {
        private readonly Corner corner;
        private readonly double offsetX;
        private readonly double offsetY;

        public WindowPositionProvider(Window parentWindow, Corner corner, double offsetX, double offsetY)
        {
            ParentWindow = parentWindow;
            this.corner = corner;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }

        public Window ParentWindow { get; }

        public Point GetPosition(Size toastSize, int index, double spacing)
        {
            Rect area;
            if (ParentWindow != null && ParentWindow.IsVisible && ParentWindow.WindowState != WindowState.Minimized)
            {
                var topLeft = ParentWindow.PointToScreen(new Point(0, 0));
                area = new Rect(topLeft, new Size(ParentWindow.ActualWidth, ParentWindow.ActualHeight));
            }
            else
            {
                area = SystemParameters.WorkArea;
            }

            var step = index * (toastSize.Height + spacing);
            switch (corner)
            {
                case Corner.TopLeft:
                    return new Point(area.Left + offsetX, area.Top + offsetY + step);
                case Corner.BottomRight:
                    return new Point(area.Right - offsetX - toastSize.Width, area.Bottom - offsetY - toastSize.Height - step);
                case Corner.BottomLeft:
                    return new Point(area.Left + offsetX, area.Bottom - offsetY - toastSize.Height - step);
                default:
                    return new Point(area.Right - offsetX - toastSize.Width, area.Top + offsetY + step);
            }
        }
    }
}

namespace ToastNotifications.Lifetime
{
    public interface INotificationsLifetimeSupervisor
    {
        TimeSpan NotificationLifetime { get; }

        int MaximumNotificationCount { get; }
    }

    public class MaximumNotificationCount
    {
        private MaximumNotificationCount(int count)
        {
            Count = count;
        }

        public int Count { get; }

        public static MaximumNotificationCount FromCount(int count) => new MaximumNotificationCount(Math.Max(1, count));

        public static MaximumNotificationCount UnlimitedNotifications() => new MaximumNotificationCount(int.MaxValue);
    }

    /// <summary>
    /// Each toast closes after the lifetime; past the maximum count the oldest closes first.
    /// </summary>
    public class TimeAndCountBasedLifetimeSupervisor : INotificationsLifetimeSupervisor
    {
        public TimeAndCountBasedLifetimeSupervisor(TimeSpan notificationLifetime, MaximumNotificationCount maximumNotificationCount)
        {
            NotificationLifetime = notificationLifetime;
            MaximumNotificationCount = maximumNotificationCount.Count;
        }

        public TimeSpan NotificationLifetime { get; }

        public int MaximumNotificationCount { get; }
    }
}
