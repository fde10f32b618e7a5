/*
 * Static helpers for running delegates on a WPF dispatcher. The Invoke and InvokeAsync overloads
 * use the given view's dispatcher, or GaltenixClient.Current's when no view is passed. Invoke
 * blocks the caller until the delegate has run and returns its value, while InvokeAsync only
 * queues it and returns at once.
 */
using System.Threading.Tasks;
using System.Windows.Threading;
using Frontend.Infrastructure;
using Frontend.WPF.View;

namespace Frontend.WPF.Multithreading {
    public static class DispatcherHelper {
        public static void DelayedExecution(System.Action action, int milliseconds = 500) {
            // Uses the calling thread's dispatcher; the awaited delay resumes on that dispatcher,
            // so action runs on its thread about milliseconds later (500 by default) without
            // blocking it meanwhile.
            Dispatcher.CurrentDispatcher.BeginInvoke(
                new System.Action(async () => {
                    await Task.Delay(milliseconds);
                    action();
                }));
        }

        public static void InvokeAsync(System.Action uiAction) {
            InvokeAsync(uiAction, null);
        }

        public static void InvokeAsync(System.Action uiAction, IView view) {
            var dispatcher = view?.Dispatcher ?? GaltenixClient.Current.Dispatcher;
            dispatcher.InvokeAsync(() => uiAction());
        }

        public static T Invoke<T>(System.Func<T> uiAction) {
            return Invoke(uiAction, null);
        }

        public static T Invoke<T>(System.Func<T> uiAction, IView view) {
            var dispatcher = view?.Dispatcher ?? GaltenixClient.Current.Dispatcher;
            return dispatcher.Invoke(() => uiAction());
        }

        public static void Invoke(System.Action uiAction) {
            Invoke(uiAction, null);
        }

        public static void Invoke(System.Action uiAction, IView view) {
            var dispatcher = view?.Dispatcher ?? GaltenixClient.Current.Dispatcher;
            dispatcher.Invoke(() => uiAction());
        }
    }
}
