using System.Threading;

namespace Frontend.WPF.Utils {
    /// <summary>
    /// Remembers the program's main UI thread, registered once at start-up, so code can tell
    /// whether it runs on it.
    /// </summary>
    public static class ThreadUtil {
        private static Thread uiThread;

        public static void SetUiThread(Thread thread) {
            uiThread = thread;
        }

        /// <summary>
        /// False while no UI thread has been registered.
        /// </summary>
        public static bool IsCurrentThreadMainUiThread => uiThread != null && Thread.CurrentThread == uiThread;
    }
}
