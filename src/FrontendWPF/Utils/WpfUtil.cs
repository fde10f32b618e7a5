using System.Windows.Threading;

namespace Frontend.WPF.Utils {
    /// <summary>
    /// Helpers for code that runs long work on the UI thread.
    /// </summary>
    public static class WpfUtil {
        /// <summary>
        /// Lets the dispatcher of this thread run the queued work down to the given priority
        /// (layout, render, input) before the caller goes on.
        /// </summary>
        public static void DoEvents(DispatcherPriority priority) {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(priority, new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        private static object ExitFrame(object frame) {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }
    }
}
